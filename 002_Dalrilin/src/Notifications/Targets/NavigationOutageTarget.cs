/*
 * Defines the navigation-loss trigger and passes its options through a WizardPageStateParameters
 * page, in the same shape as the connection-loss trigger. GetOptionsPageControl prepares the page
 * from Options. SetOptions overwrites UIMaxAllowedTime and ZoneIds from that page, so it expects
 * the page type produced here.
 */
using System;
using System.Linq;
using Dalrilin.Notifications.Options;
using Dalrilin.Notifications.UI;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;
using Newtonsoft.Json;

namespace Dalrilin.Notifications.Targets
{
    /// <summary>
    /// Триггер - потеря координат
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class NavigationOutageTarget : Target<NavigationOutageTargetOptions>
    {
        /// <summary>
        /// Наименование триггера
        /// </summary>
        public override string Name
        {
            get
            {
                return "Потеря координат";
            }
           
        }

        /// <summary>
        /// Шаблон текста сообщения
        /// </summary>
        public override string MessageTemplate
        {
            get
            {
                return "[UNIT] потеря координат";
            }

        }

        /// <summary>
        /// Возвращает страницу для задания параметров сработки триггера
        /// </summary>
        public override WizardPageControlBase GetOptionsPageControl(IWizardPageAggregateService aggregateService)
        {
            // RelationsEnable false hides the relation and inside/outside settings, leaving just
            // the minute limit and the zone list.
            WizardPageStateParameters optionsPage=new WizardPageStateParameters(aggregateService)
            {
                LimitText = "Допустимое время отсутствия навигации",
                Limit = Options.UIMaxAllowedTime, LimitDimensionText = "мин.",
                RelationsEnable=false
            };

            // A null ZoneIds is treated like an empty one, and nothing is added to the page.
            if ((Options.ZoneIds != null) && (Options.ZoneIds.Any()))
            {

                Options.ZoneIds.ToList().ForEach(id =>
                {
                    optionsPage.ZoneIds.Add(id);
                });

            }

            // A non-empty set ticks the zones checkbox and reveals the zones control. An empty set
            // leaves the zones optional and hidden.
            optionsPage.AllowEmptyList = !optionsPage.ZoneIds.Any();

            return optionsPage;
        }

        /// <summary>
        /// Задает параметры сработки триггера по странице мастера
        /// </summary>
        public override void SetOptions(WizardPageControlBase pageControl)
        {
            // A page of the wrong type throws. Limit.Value needs text that parses, for example
            // "15" gives 15 minutes.
            WizardPageStateParameters wizardPage = pageControl as WizardPageStateParameters;

            if (wizardPage == null)
                throw new InvalidOperationException();

            Options.UIMaxAllowedTime = wizardPage.Limit.Value;
            Options.ZoneIds = wizardPage.ZoneIds.ToArray();
        }
    }
}
