/*
 * Describes the dispense transactions report to the wizard: its fixed identity and title, the
 * pages shown for choosing parameters, and how the filled-in pages are copied into
 * DispenseTransactionsReportParameters for the handler. GetParametersPageControls must run first,
 * so that SetParameters finds the pages it reads.
 */
using System;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.DispenseTransactions 
{
    public class DispenseTransactionsReportInfo : GenericReportInfo<DispenseTransactionsReportParameters>     
    {
        public override Guid Guid
        {
            get { return new Guid("193577F8-A20B-45EC-9074-992DFD6848ED"); }
        }

        public override string Name
        {
            get { return "Ведомость учета выдачи ГСМ"; }
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, System.Collections.Generic.IList<long> itemIds, ItemType itemType)
        {
            var pagePeriod = new WizardPagePeriod(aggregateService);
            // This checkbox is checked by default, and SetParameters reads it back by index 0 as
            // HideLeaks.
            pagePeriod.AddSettingsControl("Исключить утечки", true);

            // A non-null list, even an empty one, adds the dispenser page ahead of the period
            // page. A null list shows only the period page.
            if (itemIds != null)
            {
                var pageControlEquipments = new WizardPageEquipments(aggregateService) { InteriorPage = true, PageTitle = "Выберите ТРК" };

                if (itemIds.Count > 0)
                {
                    itemIds.ForEach(id => pageControlEquipments.EquipmentIDs.Add(id));
                }

                return new WizardPageControlBase[] { pageControlEquipments, pagePeriod };
            }

            return new WizardPageControlBase[] { pagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            var pageControlEquipments = pageControls.OfType<WizardPageEquipments>().FirstOrDefault();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            // Without the equipment page, UnitIds stays null, which the handler treats as all
            // dispensers.
            Parameters.UnitIds = pageControlEquipments != null ? pageControlEquipments.EquipmentIDs.ToArray() : null;
            Parameters.HideLeaks = pagePeriod.GetSettingsValue(0);

            // A specified period stores explicit bounds. Otherwise only the flags are kept, and
            // the interval resolves them when the handler asks for the from and till times.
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
