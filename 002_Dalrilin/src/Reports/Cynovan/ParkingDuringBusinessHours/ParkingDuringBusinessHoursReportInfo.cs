/*
 * Describes the working-hours parking report to the wizard. It supplies the report's identity and
 * three parameter pages in order: vehicles, a duration filter and a date-only period. It then
 * copies the chosen values into Parameters. SetParameters expects all three page types to be
 * present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Service;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.Cynovan.ParkingDuringBusinessHours
{
    public class ParkingDuringBusinessHoursReportInfo : GenericReportInfo<ParkingDuringBusinessHoursReportParameters>
    {
        public override Guid Guid => Guid.Parse("8a6699c5-6e7f-43bf-b488-30f7a3043eb1");

        public override string Name => "Стоянки в рабочее время";

        public override WizardPageControlBase[] GetParametersPageControls(
            IWizardPageAggregateService aggregateService)
        {
            // Passing no ids and ItemType.None skips preselecting vehicles.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(
            IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };
            if (itemIds != null && itemIds.Count > 0)
            {
                // Ids passed in from the caller are preselected on the vehicle page.
                itemIds.ForEach(id =>
                {
                    pageControlUnits.EquipmentIDs.Add(id);
                });
            }

            // Only the duration filter is shown, preset to 30 minutes. The mileage values are set
            // but hidden.
            var pageFilter = new WizardPageFilter(aggregateService)
            {
                DurationVisible = true,
                MinDuration = TimeSpan.FromMinutes(30),
                MileageVisible = false,
                MinMileage = 1
            };

            // The period is picked as whole dates, with no time of day.
            var pagePeriod = new WizardPagePeriod(aggregateService)
            {
                UseTime = false,
            };

            return new WizardPageControlBase[] {pageControlUnits, pageFilter, pagePeriod};
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First() throws if a page type is missing from the array.
            var wizardPageEquipments = pageControls.OfType<WizardPageEquipments>().First();
            var wizardPageFilter = pageControls.OfType<WizardPageFilter>().First();
            var wizardPagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.EquipmentIds = wizardPageEquipments
                .EquipmentIDs
                .ToArray();
            Parameters.MinDuration = wizardPageFilter.MinDuration;
            // An explicit period copies From and Till. Otherwise only the flags are stored, and
            // the interval computes its own bounds from them.
            if (wizardPagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = wizardPagePeriod.From,
                    Till = wizardPagePeriod.Till
                };
            }
            else
            {
                Parameters.Interval = new ReportInterval
                {
                    Flags = wizardPagePeriod.Flags
                };
            }
        }
    }
}
