using Newtonsoft.Json;
using Dalrilin.Domain.Model;
using Dalrilin.Notifications.Targets;

namespace Dalrilin.Notifications
{
    /// <summary>
    /// Правило уведомления: условие (Target), объекты, текст сообщения и чат Telegram.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Notification : Entity
    {
        private string _name;
        private string _text;
        private long[] _unitIds;
        private ChatInfo _chat;
        private bool _state;
        private TargetBase _target;

        /// <summary>
        /// Наименование уведомления
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Шаблон текста сообщения с параметрами ([UNIT], [SPEED], ...)
        /// </summary>
        [JsonProperty(PropertyName = "text")]
        public string Text
        {
            get => _text;
            set { _text = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Идентификаторы объектов; null - все объекты
        /// </summary>
        [JsonProperty(PropertyName = "unit_ids")]
        public long[] UnitIds
        {
            get => _unitIds;
            set { _unitIds = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Чат Telegram; null - сообщение не отправляется
        /// </summary>
        [JsonProperty(PropertyName = "chat")]
        public ChatInfo Chat
        {
            get => _chat;
            set { _chat = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Включено ли уведомление
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public bool State
        {
            get => _state;
            set { _state = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Условие срабатывания; хранится вместе с именем своего типа
        /// </summary>
        [JsonProperty(PropertyName = "target", TypeNameHandling = TypeNameHandling.Auto)]
        public TargetBase Target
        {
            get => _target;
            set { _target = value; OnPropertyChanged(); }
        }
    }
}
