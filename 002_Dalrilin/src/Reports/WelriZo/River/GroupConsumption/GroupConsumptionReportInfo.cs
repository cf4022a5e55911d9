/*
 * Describes the group fuel-consumption report to the report wizard: its fixed id and display name,
 * the pages that collect its inputs, and how those pages' values are copied into
 * GroupConsumptionReportParameters. GetParametersPageControls returns equipment selection first,
 * then the period page, and SetParameters finds each page by its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.UI.Controls;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;

namespace Dalrilin.Reports.WelriZo.River.GroupConsumption
{
    public class GroupConsumptionReportInfo : GenericReportInfo<GroupConsumptionReportParameters>
    {
        /// <summary>
        /// A new Guid is built on each read, but from a fixed string, so it is always the same
        /// value.
        /// </summary>
        public override Guid Guid => new Guid("411bebd5-5b8e-4b1c-b134-a2e13678b2f5");
        public override string Name => "Расход топлива группы судов";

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

            // Ids passed by the caller preselect ships on the equipment page. A null or empty list
            // leaves the page's list as constructed.
            if (itemIds != null && itemIds.Count > 0)
            {
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            }

            // The period page is set to pick dates only, without time of day.
            var wizardPagePeriod = new WizardPagePeriod(aggregateService)
            {
                UseTime = false
            };

            return new WizardPageControlBase[] { pageControlUnits, wizardPagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if a page of either type is missing from the array.
            var equipmentPage = pageControls.OfType<WizardPageEquipments>().First();
            var periodPage = pageControls.OfType<WizardPagePeriod>().First();
            Parameters.ShipIds = equipmentPage.EquipmentIDs.ToArray();

            // An explicit range is stored only when the Specified flag is set. Otherwise just the
            // flags are kept, and From and Till stay unset here.
            if (periodPage.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = periodPage.From,
                    Till = periodPage.Till
                };
            }
            else
            {
                Parameters.Interval = new ReportInterval
                {
                    Flags = periodPage.Flags
                };
            }
        }
    }
}
