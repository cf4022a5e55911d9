/*
 * Defines the idle trigger and moves its options through a WizardPageStateParameters page:
 * GetOptionsPageControl fills the page from Options, and SetOptions copies the page back. Unlike
 * the connection-loss and navigation-loss triggers, it turns RelationsEnable on. It also saves and
 * restores InsideZones together with the time limit and the zone list.
 */
using System.Linq;
using Dalrilin.Notifications.Options;
using Dalrilin.Notifications.UI;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;
using Newtonsoft.Json;

namespace Dalrilin.Notifications.Targets
{
    /// <summary>
    /// Триггер - простой
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class IdleTarget : Target<IdleTargetOptions>
    {
        /// <summary>
        /// Наименование триггера
        /// </summary>
        public override string Name
        {
            get
            {
                return "Простой";
            }

        }

        /// <summary>
        /// Шаблон текста сообщения
        /// </summary>
        public override string MessageTemplate
        {
            get
            {
                return "[UNIT] превысил время простоя";
            }

        }

        /// <summary>
        /// Возвращает страницу для задания параметров сработки триггера
        /// </summary>
        public override WizardPageControlBase GetOptionsPageControl(IWizardPageAggregateService aggregateService)
        {
            // RelationsEnable true shows the inside/outside-zone choice, which InsideZones fills
            // below.
            WizardPageStateParameters optionsPage = new WizardPageStateParameters(aggregateService)
            {
                LimitText = "Допустимое время простоя",
                Limit = Options.UIMaxAllowedTime,
                LimitDimensionText = "мин.",
                RelationsEnable=true
            };
            // The IDs are added to the page's live HashSet, so a duplicate ID collapses into one
            // entry.
            if ((Options.ZoneIds != null) && (Options.ZoneIds.Any()))
            {
                Options.ZoneIds.ToList().ForEach(id =>
                {
                    optionsPage.ZoneIds.Add(id);
                });
                // InsideZones is copied only when zones exist. With no zones, the page keeps the
                // geofence control's layout default, which is inside.
                optionsPage.InsideZone = Options.InsideZones;
            }
            // This runs after the copy. It ticks the zones checkbox only when the set is
            // non-empty, which shows the zones control.
            optionsPage.AllowEmptyList = !optionsPage.ZoneIds.Any();
            return optionsPage;
        }

        /// <summary>
        /// Задает параметры сработки триггера по странице мастера
        /// </summary>
        public override void SetOptions(WizardPageControlBase pageControl)
        {
            WizardPageStateParameters wizardPage = pageControl as WizardPageStateParameters;

            if (wizardPage == null)
                throw new System.InvalidOperationException();

            // Limit.Value throws when the text does not parse. InsideZone is read back even when
            // the zone list is empty.
            Options.UIMaxAllowedTime = wizardPage.Limit.Value;
            Options.ZoneIds = wizardPage.ZoneIds.ToArray();
            Options.InsideZones = wizardPage.InsideZone;
        }
    }
}
