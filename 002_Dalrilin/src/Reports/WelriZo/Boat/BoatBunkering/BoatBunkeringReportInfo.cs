/*
 * Describes the bunkering report to the report wizard with a fixed Guid and display name. It
 * builds two wizard pages, one for choosing equipment and one for choosing a period. When the
 * wizard finishes, it copies their values into Parameters. SetParameters looks the pages up by
 * type, so it expects the array that GetParametersPageControls produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.WelriZo.Boat.BoatBunkering
{
    public class BoatBunkeringReportInfo : GenericReportInfo<BoatBunkeringReportParameters>
    {
        public override Guid Guid => new Guid("B05A1F23-89B0-4423-8855-402C4642587F");

        public override string Name => "Заправки и сливы";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Passes no preselected items, so the equipment page starts with nothing selected.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService,
           IList<long> itemIds, ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };
            // Items selected before the wizard opened are copied into the equipment page. A null
            // or empty list leaves the page with no selection.
            if (itemIds != null && itemIds.Count > 0)
            {
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            }

            var pageControlPeriod = new WizardPagePeriod(aggregateService);

            return new WizardPageControlBase[] { pageControlUnits, pageControlPeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws InvalidOperationException if the array contains no page of this type.
            var pageControlUnits = pageControls.OfType<WizardPageEquipments>().First();
            var pageControlPeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.ShipIds = pageControlUnits.EquipmentIDs.ToArray();

            // With the Specified flag set, the exact From and Till chosen by the user are stored.
            // Otherwise only the period flags are copied, and From and Till are not set.
            if (pageControlPeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = pageControlPeriod.From,
                    Till = pageControlPeriod.Till
                };
            }
            else
            {
                Parameters.Interval = new ReportInterval { Flags = pageControlPeriod.Flags };
            }
        }
    }
}
