/*
 * Collects the parameters for the report named in Name. It shows an equipment page, with any ids
 * passed in pre-selected, and a date-only period page. SetParameters then copies the user's
 * choices into AuxEnginesReportParameters, following the same steps as the daily boat report
 * wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Castle.Core.Internal;

using Dalrilin.Domain.Model;
using Dalrilin.UI.Controls;
using Dalrilin.Reports.UI.Pages;

namespace Dalrilin.Reports.WelriZo.Cargo.AuxEngines
{
    public class AuxEnginesReportInfo : GenericReportInfo<AuxEnginesReportParameters>
    {
        public override Guid Guid => new Guid("044AB384-FF8A-42DD-80E8-EDD2ED78755F");

        public override string Name => "Отчет о работе ДГА";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {            
            // Same pages with nothing pre-selected.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            // The ids passed in are added to EquipmentIDs before the period page is created; the
            // pages are returned with the equipment page first and the period page second.
            var pageControlUnits = new WizardPageEquipments(aggregateService) { InteriorPage = true, PageTitle = "Выберите объекты" };
            // заполняем список выбранных объектов
            if (itemIds != null && itemIds.Count > 0)
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));
            var pagePeriod = new WizardPagePeriod(aggregateService) { UseTime = false };            
            return new WizardPageControlBase[] { pageControlUnits, pagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws when a page type is missing, so both pages must be in the array.
            var pageUnits = pageControls.OfType<WizardPageEquipments>().First();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.ShipIds = pageUnits.EquipmentIDs.ToArray();
            // Explicit bounds are stored only when the period is Specified; otherwise the interval
            // keeps just the flags.
            if (pagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = pagePeriod.From,
                    Till = pagePeriod.Till
                };
            }
            else
                Parameters.Interval = new ReportInterval { Flags = pagePeriod.Flags };
        }
    }

    public class AuxEnginesReportParameters : ParametersBase
    {
        public long[] ShipIds { get; set; }

        public ReportInterval Interval { get; set; }
    }
}
