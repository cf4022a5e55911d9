/*
 * Describes the driver-assignments report to the report wizard. It supplies a vehicle-selection
 * page, optionally preselected, and a period page. After the wizard runs, it copies the chosen
 * vehicle ids and either explicit dates or period flags into the parameters that the handler
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.UI.Controls;
using Dalrilin.Reports.UI.Pages;

namespace Dalrilin.Reports.DriversAssignments
{
    public class DriversAssignmentsReportInfo : GenericReportInfo<DriversAssignmentsReportParameters>
    {
        /// <summary>
        /// A fixed identifier for this report type. It must stay constant because a new Guid would
        /// be produced on every call.
        /// </summary>
        public override Guid Guid { get { return new Guid("2B414B7F-D3DB-4B1E-8AA6-D3E56A388DA1"); } }
        public override string Name { get { return "Регистрации водителей"; } }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Called with no items, so the vehicle page opens with nothing preselected.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };
            // Ids passed in by the caller are preselected on the vehicle page. A null or empty
            // list leaves it blank.
            if ((itemIds != null) && (itemIds.Count > 0))
            {
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            }
            var pageControlPeriod = new WizardPagePeriod(aggregateService);

            return new WizardPageControlBase[] { pageControlUnits, pageControlPeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if either page is absent. Both are always created by
            // GetParametersPageControls.
            var vehiclesPage = pageControls.OfType<WizardPageEquipments>().First();
            var intervalPage = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.UnitIds = vehiclesPage.EquipmentIDs.ToArray();
            // Explicit dates are stored only when the Specified flag is set. Otherwise only the
            // flags are kept, and the handler works out the range through GetFromTime and
            // GetTillTime.
            if (intervalPage.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = intervalPage.From,
                    Till = intervalPage.Till
                };
            }
            else
            {
                Parameters.Interval = new ReportInterval
                {
                    Flags = intervalPage.Flags
                };
            }
        }
    }

    /// <summary>
    /// Carries the selection from SetParameters to the handler: the vehicle ids queried one by one
    /// and the period they all share.
    /// </summary>
    public class DriversAssignmentsReportParameters : ParametersBase
    {
        public long[] UnitIds { get; set; }
        public ReportInterval Interval { get; set; }
    }
}
