/*
 * Describes the group-of-ships report to the wizard and collects its parameters. It offers a
 * ship-selection page, optionally preselected with given IDs, and a date-only period page.
 * SetParameters reads both pages back by type and writes the chosen ship IDs and interval into
 * Parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.WelriZo.Cargo.GroupOfShips
{
    public class GroupOfShipsReportInfo : GenericReportInfo<GroupOfShipsReportParameters>
    {
        public override Guid Guid => Guid.Parse("6E258CE4-996C-4C98-9754-0C8AD21EF77C");

        public override string Name => "Отчет по группе судов";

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

            // Null or empty itemIds leave the selection empty, which is what the one-argument
            // overload gets by passing null.
            if (itemIds != null && itemIds.Count > 0)
            {
                itemIds.ForEach(id =>
                {
                    pageControlUnits.EquipmentIDs.Add(id);
                });
            }

            var pagePeriod = new WizardPagePeriod(aggregateService)
            {
                UseTime = false
            };

            return new WizardPageControlBase[] { pageControlUnits, pagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if either page is missing, so pageControls must contain the pages built
            // above.
            var pageUnits = pageControls.OfType<WizardPageEquipments>().First();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();
        
            Parameters.ShipIds = pageUnits.EquipmentIDs.ToArray(); 
            // A specified period is stored as explicit From and Till; otherwise only the period
            // flags are stored, with no dates.
            if (pagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval{ From = pagePeriod.From, Till = pagePeriod.Till };
            }
            else
            {
                Parameters.Interval = new ReportInterval{ Flags = pagePeriod.Flags };
            }
        }
    }
}
