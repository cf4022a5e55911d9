/*
 * Builds the daily report's parameter wizard and transfers its answers into
 * PortTenderDailyReportParameters. It offers an objects page, optionally preselected, and a
 * date-only period page. SetParameters finds both pages by type and stores the chosen ids as
 * ShipIds, plus the interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Castle.Core.Internal;

using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.WelriZo.River.PortTenderDailyReport
{
    public class PortTenderDailyReportInfo : GenericReportInfo<PortTenderDailyReportParameters>
    {
        public override Guid Guid
        {
            get { return new Guid("7030A53A-193D-4F86-A388-B76EA84FBA58"); }
        }

        public override string Name
        {
            get { return "Ежедневный отчет"; }
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // No preselection, so the objects page starts empty.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlEquipments = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };
            // UseTime is off, so the period is picked without a time of day.
            var pageControlDate = new WizardPagePeriod(aggregateService)
            {
                UseTime = false
            };
            // Preselected ids are copied only when the list is given and not empty.
            if (itemIds != null && itemIds.Count > 0) itemIds.ForEach(id => pageControlEquipments.EquipmentIDs.Add(id));
            return new WizardPageControlBase[] { pageControlEquipments, pageControlDate };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if either page is missing; pages are matched by type, so their order
            // does not matter.
            var pageControlEquipments = pageControls.OfType<WizardPageEquipments>().First();
            var pageControlDate = pageControls.OfType<WizardPagePeriod>().First();
            Parameters.ShipIds = pageControlEquipments.EquipmentIDs.ToArray();
            // A specified period stores From and Till; any other choice stores only the period
            // flags.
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
