using Newtonsoft.Json;
using Dalrilin.Notifications.Options;
namespace Dalrilin.Notifications.Targets
{
    /// <summary> Класс уведомления </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class Target<T> : TargetBase
        where T : OptionsBase, new()
    {
        /// <summary>
        /// Настройки события
        /// </summary>
        [JsonProperty(PropertyName = "options")]
        public T Options { get; set; }
        #region .ctor
        /// <summary> Класс уведомления </summary>
        protected Target()
        {
            // Options is never null right after construction; JSON deserialization may replace it
            // with the stored value.
            Options = new T();
        }

        #endregion .ctor
    }
}
