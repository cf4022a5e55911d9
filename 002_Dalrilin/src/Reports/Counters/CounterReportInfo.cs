/*
 * Report descriptor for the counters report. It supplies the wizard pages that collect the
 * report's parameters and copies their values into CounterReportParameters. The wizard shows an
 * equipment page, which may be pre-filled with item IDs, and a period page. SetParameters finds
 * the pages by type, so their order in the array does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.Counters
{
    public class CounterReportInfo : GenericReportInfo<CounterReportParameters>
    {
        public override string Name
        {
            get { return "Счетчики"; }
        }
        
        public override Guid Guid { get; } = new Guid("9274d089-6dc7-4ec8-bdd0-e0afafb98da6");
        
        /// <summary>
        /// Used when the wizard starts with no items preselected.
        /// </summary>
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlEquipments = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };
            
            // itemType is not checked here, so any given IDs are added as equipment IDs.
            if (itemIds != null && itemIds.Count > 0)
            {
                itemIds.ForEach(id =>
                {
                    pageControlEquipments.EquipmentIDs.Add(id);
                });
            }

            var pagePeriod = new WizardPagePeriod(aggregateService);

            return new WizardPageControlBase[] { pageControlEquipments, pagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // The equipment page is optional: if it is missing, EquipmentIds is left null. The
            // period page is required, and First throws without it.
            var pageFilter = pageControls.OfType<WizardPageEquipments>().FirstOrDefault();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.EquipmentIds = pageFilter?.EquipmentIDs.ToArray();
            
            // Only a specified period stores explicit From and Till values; other period kinds
            // keep just their flags. NameMask is not set here.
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
