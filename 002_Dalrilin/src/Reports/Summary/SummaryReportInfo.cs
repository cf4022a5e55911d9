/*
 * Builds the parameter wizard for the summary report and copies the user's choices back into
 * SummaryReportParameters. GetParametersPageControls creates three pages in order: objects, shift
 * and period, with objects optionally preselected. SetParameters later finds each page by its type
 * and fills the unit ids, an optional shift, the detailing flag and the interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Castle.Core.Internal;

using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.Summary
{
    public class SummaryReportInfo : GenericReportInfo<SummaryReportParameters>
    {
        #region Properties

        public override Guid Guid
        {
            get { return new Guid("88BBE907-9E5B-445B-B1D0-D290A19B7BCA"); }
        }

        public override string Name
        {
            get { return "Сводный отчет"; }
        }

        #endregion Properties

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Delegates with no preselected items, so the objects page starts empty.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService) { InteriorPage = true, PageTitle = "Выберите объекты" };
            if (itemIds != null && itemIds.Count > 0) itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            var shiftPage = new WizardPageShifts(aggregateService);
            var pageControlDate = new WizardPagePeriod(aggregateService) { UseTime = false };
            // Adds one settings control, initially false; it is the first one added here, so
            // SetParameters reads it back at index 0.
            pageControlDate.AddSettingsControl("Детализация", false);
            return new WizardPageControlBase[] { pageControlUnits, shiftPage, pageControlDate };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // Pages are found by type, not position, and First throws if any of the three is
            // missing from the array.
            var pageControlEquipments = pageControls.OfType<WizardPageEquipments>().First();
            var pageControlDate = pageControls.OfType<WizardPagePeriod>().First();
            var pageControlShift = pageControls.OfType<WizardPageShifts>().First();
            Parameters.UnitIds = pageControlEquipments.EquipmentIDs.ToArray();
            // A shift is stored only when both start and end are set; if either is missing the
            // report gets null, not a partial shift.
            Parameters.Shift = pageControlShift.StartShift.HasValue && pageControlShift.EndShift.HasValue ?
                new Shift()
                {
                    Name = pageControlShift.ShiftName,
                    Start = pageControlShift.StartShift.Value,
                    End = pageControlShift.EndShift.Value
                }
                : null;
            Parameters.Detailing = pageControlDate.GetSettingsValue(0);
            // A specified period keeps explicit From and Till; any other period carries over only
            // its flags.
            if (pageControlDate.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval() { From = pageControlDate.From, Till = pageControlDate.Till };
            }
            else
            {
                Parameters.Interval = new ReportInterval() { Flags = pageControlDate.Flags };
            }
        }
    }
}
