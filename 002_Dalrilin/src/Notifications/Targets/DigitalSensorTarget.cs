using System.Collections.Generic;
using Dalrilin.Notifications.Options;
using Dalrilin.Notifications.UI;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;

namespace Dalrilin.Notifications.Targets
{
    /// <summary>
    /// Триггер - цифровой датчик
    /// </summary>
    public class DigitalSensorTarget : Target<DigitalSensorOptions>
    {
        /// <summary>
        /// Список активных датчиков
        /// </summary>
        internal List<int> ActiveSensors { get; set; } = new List<int>();

        /// <summary>
        /// Наименование триггера
        /// </summary>
        public override string Name
        {
            get
            {
                return "Цифровой датчик";
            }
           
        }

        /// <summary>
        /// Шаблон текста сообщения
        /// </summary>
        public override string MessageTemplate
        {
            get
            {
                return "[UNIT] включен [SENSOR]";
            }

        }

        /// <summary>
        /// Возвращает страницу для задания параметров сработки триггера
        /// </summary>
        public override WizardPageControlBase GetOptionsPageControl(IWizardPageAggregateService aggregateService)
        {
            // The page opens with the stored name mask.
            WizardPageSensorValue page = new WizardPageSensorValue(aggregateService) { SensorName = Options.NameMask };
            return page;
        }

        /// <summary>
        /// Задает параметры сработки триггера по странице мастера
        /// </summary>
        public override void SetOptions(WizardPageControlBase pageControl)
        {
            // Only a WizardPageSensorValue is accepted, and any other page throws.
            WizardPageSensorValue wizardPage = pageControl as WizardPageSensorValue;

            if (wizardPage == null)
                throw new System.InvalidOperationException();

            // The mask is stored exactly as the page returns it.
            Options.NameMask = wizardPage.SensorName;
        }
    }
}
