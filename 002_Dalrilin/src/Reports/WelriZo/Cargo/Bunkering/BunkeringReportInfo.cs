/*
 * Describes the bunkering report to the wizard: its identity, its title and the pages that collect
 * its parameters. GetParametersPageControls builds an equipment page, optionally preselected,
 * followed by a period page. SetParameters later reads those same pages back, finding each by
 * type, and fills ShipIds and Interval.
 */
namespace Dalrilin.Reports.WelriZo.Cargo.Bunkering
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Castle.Core.Internal;

    using Dalrilin.Domain.Model;
    using Dalrilin.Reports.UI.Pages;
    using Dalrilin.UI.Controls;

    public class BunkeringReportInfo : GenericReportInfo<BunkeringReportParameters>
    {
        public override Guid Guid => Guid.Parse("4BE9EEDF-5CF3-43E5-806A-210898DFDCA3");

        public override string Name => "Отчет по бункеровкам";

        /// <summary>
        /// Delegates with no ids, so the equipment page opens with nothing preselected.
        /// </summary>
        public override WizardPageControlBase[] GetParametersPageControls(
            IWizardPageAggregateService aggregateService)
            => GetParametersPageControls(aggregateService, null, ItemType.None);

        public override WizardPageControlBase[] GetParametersPageControls(
            IWizardPageAggregateService aggregateService,
            IList<long> itemIds,
            ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService)
                                   {
                                       InteriorPage = true,
                                       PageTitle = @"Выберите объекты"
                                   };
            // Preselection happens only for a non-empty list; itemType is not consulted here.
            if (itemIds != null && itemIds.Count > 0)
            {
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            }

            var pageControlWizardPagePeriod = new WizardPagePeriod(aggregateService);

            return new WizardPageControlBase[] { pageControlUnits, pageControlWizardPagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // Pages are found by type, so their order in the array does not matter, but First
            // throws if either kind is absent.
            var pageControlEquipments = pageControls.OfType<WizardPageEquipments>().First();
            var pageControlWizardPagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            // ToArray copies the selection, so later changes to the page's list do not alter the
            // parameters.
            Parameters.ShipIds = pageControlEquipments.EquipmentIDs.ToArray();

            // With Specified set, explicit bounds are stored and the flags are not copied;
            // otherwise only the flags are kept and From and Till are not set.
            if (pageControlWizardPagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval()
                                      {
                                          From = pageControlWizardPagePeriod.From,
                                          Till = pageControlWizardPagePeriod.Till
                                      };
            }
            else
            {
                Parameters.Interval = new ReportInterval { Flags = pageControlWizardPagePeriod.Flags };
            }
        }
    }
}
