using Dalrilin.Notifications.Options;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;
using Newtonsoft.Json;

namespace Dalrilin.Notifications.Targets
{
    /// <summary>
    /// Триггер - нажатие тревожной кнопки
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AlarmTarget : Target<OptionsBase>
    {
        /// <summary>
        /// Наименование триггера
        /// </summary>
        public override string Name
        {
            get
            {
                // Shown as the radio text on the trigger page.
                return "Нажатие тревожной кнопки";
            }
           
        }

        /// <summary>
        /// Шаблон текста сообщения
        /// </summary>
        public override string MessageTemplate
        {
            get
            {
                return "Получено тревожное сообщение от [UNIT]";
            }

        }

        /// <summary>
        /// Возвращает страницу для задания параметров сработки триггера
        /// </summary>
        public override WizardPageControlBase GetOptionsPageControl(IWizardPageAggregateService aggregateService)
        {
            // Null means this trigger has no options page. Its options type is OptionsBase, and
            // SetOptions below has nothing to read.
            return null;
        }

        /// <summary>
        /// Задает параметры сработки триггера по странице мастера
        /// </summary>
        public override void SetOptions(WizardPageControlBase pageControl)
        {
        }
    }
}
