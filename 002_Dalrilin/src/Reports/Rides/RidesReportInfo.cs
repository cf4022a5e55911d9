/*
 * Describes the rides report to the reporting wizard. It builds four parameter pages and, once
 * they are filled, copies their values into a RidesReportParameters object.
 * GetParametersPageControls creates the pages in a fixed order, and SetParameters finds each page
 * by its type. Both methods must therefore agree on the page types they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using MathNet.Numerics;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Reports.UI;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using WeifenLuo.WinFormsUI.Docking;

namespace Dalrilin.Reports.Rides
{
    public class RidesReportInfo : GenericReportInfo<RidesReportParameters>
    {
        /// <summary>
        /// A fixed value, so every call returns the same identifier for this report.
        /// </summary>
        public override System.Guid Guid
        {
            get
            {
                return new System.Guid("6B8A7231-61F0-4B36-885E-07D746A822B4");
            }
        }
        public override string Name
        {
            get
            {
                return "Поездки между геозонами";
            }
        }
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // No preselected equipment: passes null and ItemType.None to the full overload.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }
        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            var pageControlUnits = new WizardPageEquipments(aggregateService) { InteriorPage = true, PageTitle = "Выберите объекты" };
            // Preselects the given equipment on the first page; a null or empty list skips this
            // step.
            if (itemIds != null && itemIds.Count > 0)
                itemIds.ForEach(id =>
                {
                    pageControlUnits.EquipmentIDs.Add(id);
                });
            var pageControlQueries = new WizardPageRides(aggregateService);
            // Shows the duration and mileage filters, with default minimums of 10 minutes and 1.
            var pageControlFilters = new WizardPageFilter(aggregateService)
            {
                DurationVisible = true,
                MinDuration = TimeSpan.FromMinutes(10),
                MileageVisible = true,
                MinMileage = 1
            };
            var pageControlPeriod = new WizardPagePeriod(aggregateService);
            // This is the only settings control added, so it sits at index 0, which SetParameters
            // reads back as Detailing.
            pageControlPeriod.AddSettingsControl("Детализация", false);
            return new WizardPageControlBase[]
            {
                pageControlUnits,
                pageControlQueries,
                pageControlFilters,
                pageControlPeriod
            };
        }
        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws InvalidOperationException when the array lacks a page of the requested
            // type, so the array must hold all four page types created above.
            var pageControlUnits = pageControls.OfType<WizardPageEquipments>().First();
            var pageControlQueries = pageControls.OfType<WizardPageRides>().First();
            var pageControlFilters = pageControls.OfType<WizardPageFilter>().First();
            var pageControlPeriod = pageControls.OfType<WizardPagePeriod>().First();
            Parameters.EquipmentIds = pageControlUnits.EquipmentIDs.ToArray();
            Parameters.StartingPoints = pageControlQueries.StartingPoints.ToArray();
            Parameters.TerminalPoints = pageControlQueries.TerminalPoints.ToArray();
            Parameters.DisableCircleRides = pageControlQueries.DisableCircleRides;
            Parameters.MinDuration = pageControlFilters.MinDuration;
            Parameters.MaxDuration = pageControlFilters.MaxDuration;
            Parameters.MinMileage = pageControlFilters.MinMileage;
            Parameters.MaxMileage = pageControlFilters.MaxMileage;
            Parameters.Detailing = pageControlPeriod.GetSettingsValue(0);
            // With an explicitly specified period, the interval keeps the chosen From and Till and
            // the method returns early. Otherwise only the period flags are stored, with no dates.
            if (pageControlPeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval()
                {
                    From = pageControlPeriod.From,
                    Till = pageControlPeriod.Till
                };
                return;
            }
            Parameters.Interval = new ReportInterval()
            {
                Flags = pageControlPeriod.Flags
            };
        }
    }
    public class RidesReportParameters : ParametersBase
    {
        public long[] EquipmentIds { get; set; }
        public ReportInterval Interval { get; set; }
        public long[] StartingPoints { get; set; }
        public long[] TerminalPoints { get; set; }
        public bool DisableCircleRides { get; set; }
        public bool Detailing { get; set; }
        public TimeSpan? MinDuration { get; set; }
        public TimeSpan? MaxDuration { get; set; }
        public double? MinMileage { get; set; }
        public double? MaxMileage { get; set; }
        /// <summary>
        /// Defaults to one minute; none of the wizard pages above sets it.
        /// </summary>
        public TimeSpan? CheckPointVisitTime { get; set; } = TimeSpan.FromMinutes(1);
    }
}
