/*
 * Speed-limit notification target with SpeedTargetOptions. GetOptionsPageControl builds a
 * WizardPageStateParameters page from the current limit and zone settings, and SetOptions copies
 * the edited page back into the options. SetOptions therefore expects the same page type that
 * GetOptionsPageControl produced.
 */
using Dalrilin.Notifications.UI;
using Newtonsoft.Json;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;
using System;
using Dalrilin.Notifications.Options;
using System.Linq;

namespace Dalrilin.Notifications.Targets
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SpeedTarget : Target<SpeedTargetOptions>
    {
        public override string Name
        {
            get
            {
                return "Превышение скорости";
            }
        }
        public override string MessageTemplate
        {
            get
            {
                return $"[UNIT] нарушил скоростной режим";
            }
        }

        public override WizardPageControlBase GetOptionsPageControl(IWizardPageAggregateService aggregateService)
        {
            var optionsPage = new WizardPageStateParameters(aggregateService)
            {
                LimitText = "Максимально допустимая скорость",
                Limit = Options.MaxSpeed,
                LimitDimensionText = "км/ч",
                RelationsEnable = true
            };

            // Zones and the inside flag are copied only when ids exist, so with no zones the page
            // keeps its own default for InsideZone.
            if (Options.ZoneIds != null && Options.ZoneIds.Any())
            {
                Options.ZoneIds.ToList().ForEach(id => optionsPage.ZoneIds.Add(id));
                optionsPage.InsideZone = Options.InsideZones;
            }

            // An empty zone list is accepted only when no zones were configured; once zones exist,
            // the page is told to require at least one.
            optionsPage.AllowEmptyList = !optionsPage.ZoneIds.Any();

            return optionsPage;
        }

        public override void SetOptions(WizardPageControlBase pageControl)
        {
            var optionsPage = pageControl as WizardPageStateParameters;
            if (optionsPage == null)
            {
                // Any other page type is rejected rather than partly applied.
                throw new InvalidOperationException();
            }

            // Expects the page to hold a limit; the cast to int drops any fractional part.
            Options.MaxSpeed = (int)optionsPage.Limit.Value;
            Options.ZoneIds = optionsPage.ZoneIds.ToArray();
            Options.InsideZones = optionsPage.InsideZone;
        }

    }
}
