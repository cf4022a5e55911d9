/*
 * Describes the speeding report and turns the user's wizard input into its parameters.
 * GetParametersPageControls builds four pages in order (equipment, speed limit with zones, trip
 * filter, period), seeded from the current Parameters. SetParameters later reads the user's
 * choices from those pages back into Parameters. It finds the pages by type, not by position, so
 * the array it gets must hold one page of each of the four types. SpeedingReportParameters holds
 * the values carried between these two steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Dalrilin.Domain.Model;
using Dalrilin.Notifications.UI;
using Dalrilin.Reports.UI.Pages;

namespace Dalrilin.Reports.Speeding
{
    public class SpeedingReportInfo : GenericReportInfo<SpeedingReportParameters>
    {
        #region IReportInfo

        /// <summary>
        /// A fixed identifier, so the report keeps the same identity on every run.
        /// </summary>
        public override Guid Guid => new Guid("0070B030-4581-4D73-8D46-7E5FD5E9BFB2");

        public override string Name => "Превышение скорости";

        // итерфейс ввода параметров
        public override Dalrilin.UI.Controls.WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // No preselected objects: a null list and ItemType.None leave the equipment page
            // empty.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

        /// <summary>
        /// Инициализация элементов ввода начальных параметров для расчета отчета
        /// </summary>
        /// <param name="aggregateService">провайдер данных</param>
        /// <param name="itemIds">пред. выбранные объекты</param>
        /// <param name="itemType">тип пред. выбранных объектов</param>
        /// <returns>массив элементов ввода данных</returns>
        public override Dalrilin.UI.Controls.WizardPageControlBase[] GetParametersPageControls(
            IWizardPageAggregateService aggregateService,
            IList<long> itemIds,
            ItemType itemType)
        {
            var pageControlUnits =
                new Dalrilin.UI.Controls.WizardPageEquipments(aggregateService)
                {
                    InteriorPage = true,
                    PageTitle = "Выберите объекты"
                };

            // Preselected ids are copied onto the equipment page only when the list has entries.
            if(itemIds != null && itemIds.Count > 0)
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));

            var pageControlOptions =
                new WizardPageStateParameters(aggregateService)
                {
                    LimitText = "Максимально допустимая скорость",
                    Limit = Parameters.Limit,
                    LimitDimensionText = "км/ч",
                    RelationsEnable = true
                };

            // Zones and the inside/outside choice carry over only when the stored parameters have
            // zones. Otherwise InsideZone keeps the page's default.
            if (Parameters.ZoneIds != null && Parameters.ZoneIds.Any())
            {
                Parameters.ZoneIds.ToList().ForEach(id => pageControlOptions.ZoneIds.Add(id));
                pageControlOptions.InsideZone = Parameters.InsideZone;
            }

            // An empty zone list is allowed only when no zones were preloaded.
            pageControlOptions.AllowEmptyList = !pageControlOptions.ZoneIds.Any();

            // The filter page shows duration and mileage bounds, which SetParameters copies into
            // the Min and Max properties.
            var pageControlTrips =
                new WizardPageFilter(aggregateService)
                {
                    DurationVisible = true,
                    MileageVisible = true
                };
            var pageControlPeriod = new WizardPagePeriod(aggregateService);

            return new Dalrilin.UI.Controls.WizardPageControlBase[] { pageControlUnits, pageControlOptions, pageControlTrips, pageControlPeriod };
        }

        // интерфейс настройки параметров
        public override void SetParameters(Dalrilin.UI.Controls.WizardPageControlBase[] pageControls)
        {
            // First throws if the array has no page of that type.
            var pageControlUnits = pageControls.OfType<Dalrilin.UI.Controls.WizardPageEquipments>().First();
            var pageControlOptions = pageControls.OfType<WizardPageStateParameters>().First();
            var pageControlTrips = pageControls.OfType<WizardPageFilter>().First();
            var pageControlPeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.UnitIds = pageControlUnits.EquipmentIDs.ToArray();
            Parameters.Limit = (int)pageControlOptions.Limit.Value;
            Parameters.ZoneIds = pageControlOptions.ZoneIds.ToArray();
            Parameters.InsideZone = pageControlOptions.InsideZone;

            Parameters.MinDuration = pageControlTrips.MinDuration;
            Parameters.MaxDuration = pageControlTrips.MaxDuration;
            Parameters.MinMileage = pageControlTrips.MinMileage;
            Parameters.MaxMileage = pageControlTrips.MaxMileage;

            // An explicit period stores only From and Till. Any other choice stores only the flags
            // and leaves the dates unset.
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
                Parameters.Interval = new ReportInterval
                {
                    Flags = pageControlPeriod.Flags
                };
            }
        }
        #endregion
    }

    public class SpeedingReportParameters : ParametersBase
    {
        public long[] UnitIds { get; set; }

        public ReportInterval Interval { get; set; }

        /// <summary>
        /// 90 km/h is the limit the options page shows when nothing else was set, matching its km/h
        /// unit label.
        /// </summary>
        public int Limit { get; set; } = 90;

        public bool InsideZone { get; set; }

        public long[] ZoneIds { get; set; }

        public TimeSpan? MinDuration { get; set; }

        public TimeSpan? MaxDuration { get; set; }

        public double? MinMileage { get; set; }

        public double? MaxMileage { get; set; }
    }
}
