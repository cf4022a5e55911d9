/*
 * Registers this report under a fixed Guid and name, and supplies its two wizard pages: ship
 * selection and a date-only period. After the wizard runs, SetParameters copies the selected ships
 * and the period into Parameters. The parameterless overload of GetParametersPageControls passes
 * no preselected items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.WelriZo.River.OperationTime
{
    public class OperationTimeReportInfo : GenericReportInfo<OperationTimeReportParameters>
    {
        public override Guid Guid => new Guid("39fc6731-b47d-4b4f-958c-a07b3a707450");
        public override string Name => "Время работы механизмов и расход топлива";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };

            var pageControlPeriod = new WizardPagePeriod(aggregateService)
            {
                UseTime = false
            };

            // Ids passed in by the caller are added as preselected ships on the equipment page.
            if (itemIds != null && itemIds.Count > 0)
            {
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            }

            return new WizardPageControlBase[] { pageControlUnits, pageControlPeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if either page type is missing from the array, so the array must
            // contain both pages built above.
            var pageEquipment = pageControls.OfType<WizardPageEquipments>().First();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.ShipIds = pageEquipment.EquipmentIDs.ToArray();

            // A specified period stores explicit From and Till values. Otherwise only the period
            // flags are kept in the interval.
            if (pagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = pagePeriod.From,
                    Till = pagePeriod.Till
                };
            }
            else
            {
                Parameters.Interval = new ReportInterval
                {
                    Flags = pagePeriod.Flags
                };
            }
        }
    }
}
