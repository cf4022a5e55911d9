/*
 * Registers the ship daily report with a fixed Guid and display name. It builds two wizard pages,
 * one for choosing objects and one for a date-only period. SetParameters later reads the user's
 * choices back into Parameters. It finds each page by type, so it expects the page set that
 * GetParametersPageControls produced.
 */
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Guid = System.Guid;

namespace Dalrilin.Reports.WelriZo.Cargo.ShipsDailyReport
{
    /// <summary>
    /// Информация отчета "Ежедневный отчет"
    /// </summary>
    public class ShipsDailyReportInfo : GenericReportInfo<ShipsDailyReportParameters>
    {
        /// <summary>
        /// Идентификатор отчета
        /// </summary>
        public override Guid Guid => new Guid("6078DA98-D55E-4480-A157-FAB16ACDD830");

        /// <summary>
        /// Наименование отчета
        /// </summary>
        public override string Name => "Ежедневный отчет судна";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Passes no preselected objects and ItemType.None, so the equipment page starts with
            // nothing added.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            //  Страница выбора оборудования
            var pageControlUnits = new WizardPageEquipments(aggregateService)
            {
                InteriorPage = true,
                PageTitle = "Выберите объекты"
            };

            // Страница выбора периода
            var pagePeriod = new WizardPagePeriod(aggregateService)
            {
                UseTime = false
            };

            // Preselected IDs are copied onto the equipment page; a null or empty list leaves the
            // page's selection as the page created it.
            if (itemIds != null && itemIds.Count > 0)
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));

            return new WizardPageControlBase[] { pageControlUnits, pagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws InvalidOperationException if either page type is missing from the
            // array.
            var pageControlUnits = pageControls.OfType<WizardPageEquipments>().First();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            // Параметры ежедневного отчета
            this.Parameters.ShipIds = pageControlUnits.EquipmentIDs.ToArray();
            // With Specified set, the explicit From and Till are stored; otherwise only the period
            // flags are kept, and From and Till are left unset on the new interval.
            if (pagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                this.Parameters.Interval = new ReportInterval
                {
                    From = pagePeriod.From,
                    Till = pagePeriod.Till
                };
            }
            else
            {
                this.Parameters.Interval = new ReportInterval
                {
                    Flags = pagePeriod.Flags
                };
            }
        }
    }
}
