/*
 * Holds the data for the ship daily report. DailyData objects are filled from per-day JSON through
 * the JsonProperty key names. Each ShipData exposes whole-period figures that are recomputed from
 * its DailyDatas list on every read, with nothing cached. Derived values use nullable arithmetic,
 * so any null operand makes the result null. Divisions return null instead of dividing by zero
 * hours or zero distance.
 */
using Newtonsoft.Json;
using Dalrilin.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.WelriZo.Cargo.ShipsDailyReport
{
    /// <summary>
    /// Класс с данными для построения отчета
    /// </summary>
    public class ShipsDailyReportData : IReportData
    {
        public string FileName
        {
            get { return "ship_daily"; }
        }

        public DateTime From { get; set; }
        public DateTime Till { get; set; }

        /// <summary>
        /// Starting with an empty list means a new instance never exposes a null Ships collection.
        /// </summary>
        public List<ShipData> Ships { get; set; } = new List<ShipData>();

        /// <summary>
        /// Параметры судна
        /// </summary>
        public class ShipData
        {
            public int ShipId { get; set; }
            public string Name { get; set; }

            /// <summary>
            /// Пройденное расстояние
            /// </summary>
            public double Distance => DailyDatas.Sum(dd => dd.Distance);

            /// <summary>
            /// Средняя скорость
            /// </summary>
            public double? AverageSpeed =>
                DailyDatas.Sum(dd => dd.RunHours) > 0
                ? (double?)Distance / DailyDatas.Sum(dd => dd.RunHours)
                : null;

            /// <summary>
            /// The TimeSpan Sum comes from Dalrilin.Extensions. A null result falls back to zero, so
            /// the hourly-flow guards below see 0 hours rather than null.
            /// </summary>
            public TimeSpan ME1RunTime => DailyDatas.Sum(dd => dd.ME1RunTime) ?? TimeSpan.Zero;
            /// <summary>
            /// Works like ME1RunTime: the days are added up and a null total becomes TimeSpan.Zero.
            /// </summary>
            public TimeSpan ME2RunTime => DailyDatas.Sum(dd => dd.ME2RunTime) ?? TimeSpan.Zero;

            /// <summary>
            /// Средние обороты винта
            /// </summary>
            public double? Shaft1AverageRPM => DailyDatas.AverageEx(dd => dd.Shaft1AverageRPM);
            /// <summary>
            /// Each day's average RPM goes to AverageEx as it is, without weighting by that day's
            /// run hours.
            /// </summary>
            public double? Shaft2AverageRPM => DailyDatas.AverageEx(dd => dd.Shaft2AverageRPM);

            /// <summary>
            /// Средний расход топлива в час
            /// </summary>
            public double? ME1AvgHourlyFuelFlow => ME1RunTime.TotalHours > 0 ? ME1FuelConsumption / ME1RunTime.TotalHours : null;
            /// <summary>
            /// Total consumption is divided by total run hours, so 120 over 8 hours gives 15 per
            /// hour; zero run hours gives null instead of a division by zero.
            /// </summary>
            public double? ME2AvgHourlyFuelFlow => ME2RunTime.TotalHours > 0 ? ME2FuelConsumption / ME2RunTime.TotalHours : null;
            /// <summary>
            /// The addition is lifted: if either engine's hourly flow is null, as when one engine
            /// never ran, the combined value is null too.
            /// </summary>
            public double? MEAvgHourlyFuelFlow => ME1AvgHourlyFuelFlow + ME2AvgHourlyFuelFlow;

            /// <summary>
            /// Удельный расход топлива
            /// </summary>
            public double? ME1SpecificFuelConsumption => Distance > 0 ? ME1FuelConsumption / Distance : null;
            /// <summary>
            /// Consumption per unit of distance, so 300 over a distance of 150 gives 2; zero
            /// distance gives null.
            /// </summary>
            public double? ME2SpecificFuelConsumption => Distance > 0 ? ME2FuelConsumption / Distance : null;
            public double? SpecificFuelConsumption => ME1SpecificFuelConsumption + ME2SpecificFuelConsumption;

            /// <summary>
            /// Расход топлива
            /// </summary>
            public double? ME1FuelConsumption => DailyDatas.Sum(dd => dd.ME1FuelConsumption);
            /// <summary>
            /// Enumerable.Sum over double? skips null days and yields 0, not null, for an empty or
            /// all-null list, so these totals are numbers even when no day reported them.
            /// </summary>
            public double? ME2FuelConsumption => DailyDatas.Sum(dd => dd.ME2FuelConsumption);
            public double? MEFuelConsumption => ME1FuelConsumption + ME2FuelConsumption;
            /// <summary>
            /// These per-day values are not nullable, so an empty DailyDatas gives 0.
            /// </summary>
            public double AuxFuelConsumption => DailyDatas.Sum(dd => dd.AuxFuelConsumption);
            public double BoilerFuelConsumption => DailyDatas.Sum(dd => dd.BoilerFuelConsumption);
            /// <summary>
            /// Полный расход топлива
            /// </summary>
            public double? FuelConsumption => MEFuelConsumption + AuxFuelConsumption + BoilerFuelConsumption;

            /// <summary>
            /// Ежедневные данные
            /// </summary>
            public List<DailyData> DailyDatas { get; } = new List<DailyData>();

            /// <summary>
            /// Returns Name, which stays null until it is set.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Параметры дня
        /// </summary>
        public class DailyData
        {
            /// <summary>
            /// These key names must match the keys of the per-day JSON object; Json.NET leaves a
            /// property at its default when its key is absent.
            /// </summary>
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            [JsonProperty("run_hours")]
            public double RunHours { get; set; }

            [JsonProperty("distance")]
            public double Distance { get; set; }

            [JsonProperty("avg_speed")]
            public double? AverageSpeed { get; set; }

            /// <summary>
            /// The property is private, but Json.NET still fills it because of the JsonProperty
            /// attribute; callers see it only as ME1RunTime, where 7.5 hours becomes 7:30:00.
            /// </summary>
            [JsonProperty("me1_run_hours")]
            private double ME1RunHours { get; set; }
            public TimeSpan ME1RunTime => TimeSpan.FromHours(ME1RunHours);

            [JsonProperty("me2_run_hours")]
            private double ME2RunHours { get; set; }
            public TimeSpan ME2RunTime => TimeSpan.FromHours(ME2RunHours);

            /// <summary>
            /// Nullable, so a missing or null RPM stays null rather than becoming 0.
            /// </summary>
            [JsonProperty("me1_avg_rpm")]
            public int? Shaft1AverageRPM { get; set; }

            [JsonProperty("me2_avg_rpm")]
            public int? Shaft2AverageRPM { get; set; }

            [JsonProperty("me1_fc")]
            public double? ME1FuelConsumption { get; set; }

            [JsonProperty("me2_fc")]
            public double? ME2FuelConsumption { get; set; }

            /// <summary>
            /// Not nullable, unlike the engine figures: an absent key leaves 0, so auxiliary and
            /// boiler fuel never make FuelConsumption null.
            /// </summary>
            [JsonProperty("ae_calc_fc")]
            public double AuxFuelConsumption { get; set; }

            [JsonProperty("boiler_calc_fc")]
            public double BoilerFuelConsumption { get; set; }

            /// <summary>
            /// These are the per-day versions of the ShipData formulas, using only this day's run
            /// time and consumption.
            /// </summary>
            public double? ME1AvgHourlyFuelFlow => ME1RunTime.TotalHours > 0 ? ME1FuelConsumption / ME1RunTime.TotalHours : null;
            public double? ME2AvgHourlyFuelFlow => ME2RunTime.TotalHours > 0 ? ME2FuelConsumption / ME2RunTime.TotalHours : null;
            public double? MEAvgHourlyFuelFlow => ME1AvgHourlyFuelFlow + ME2AvgHourlyFuelFlow;

            /// <summary>
            /// Удельный расход топлива
            /// </summary>
            public double? ME1SpecificFuelConsumption => Distance > 0 ? ME1FuelConsumption / Distance : null;
            public double? ME2SpecificFuelConsumption => Distance > 0 ? ME2FuelConsumption / Distance : null;
            public double? SpecificFuelConsumption => ME1SpecificFuelConsumption + ME2SpecificFuelConsumption;

            public double? MEFuelConsumption => ME1FuelConsumption + ME2FuelConsumption;
            /// <summary>
            /// Null whenever either main engine figure is null, even though auxiliary and boiler
            /// fuel are always numbers: with ME1 at 40 and ME2 null, the total is null.
            /// </summary>
            public double? FuelConsumption => MEFuelConsumption + AuxFuelConsumption + BoilerFuelConsumption;
        }
    }
}
