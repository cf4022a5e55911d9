/*
 * Holds the port tender daily report as one PortTenderData per ship, each owning a list of
 * DailyData rows read from JSON. Day rows carry measured values, and both levels compute derived
 * values such as speed, underway engine hours and fuel rates on each read. Ship-level totals are
 * sums, averages or maxima over the ship's days. Ship-level ratios are computed from those totals
 * rather than averaged from daily ratios.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Dalrilin.Extensions;

namespace Dalrilin.Reports.WelriZo.River.PortTenderDailyReport
{
    public class PortTenderDailyReportData : IReportData
    {
        public class PortTenderData
        {
            public int ShipId { get; set; }

            public string Name { get; set; }

            public List<DailyData> DailyDatas { get; } = new List<DailyData>();

            /// <summary>
            /// Ship totals are recomputed from DailyDatas on every read, so days added later change
            /// the totals.
            /// </summary>
            public double? Distance => DailyDatas.SumEx(dd => dd.Distance);

            public double? SpeedAverage
            {
                get
                {
                    // Total distance over total underway hours: for example, 120 over 10 hours
                    // gives 12. With zero or null underway hours the comparison is false, so the
                    // result is null rather than a division by zero.
                    return UnderwayHours > 0 ? Distance / UnderwayHours : (double?)null;
                }
            }

            public double? UnderwayHours => DailyDatas.SumEx(dd => dd.UnderwayHours);

            public double? AtAnchorHours => DailyDatas.SumEx(dd => dd.AtAnchorHours);

            public double? UnderwayEngineHours
            {
                get
                {
                    // Lifted nullable subtraction gives null if either sum is null. For example,
                    // 14 engine hours minus 4 idling hours gives 10.
                    return EngineHours - IdlingHours;
                }
            }
            public double? IdlingHours => DailyDatas.SumEx(dd => dd.IdlingHours);

            public double? EngineHours => DailyDatas.SumEx(dd => dd.EngineHours);

            public double? UnderwayFuelConsumption
            {
                get
                {
                    // Fuel burnt while not idling; null if either operand is null.
                    return FuelConsumption - IdlingFuelConsumption;
                }
            }

            public double? IdlingFuelConsumption => DailyDatas.SumEx(dd => dd.IdlingFuelConsumption);

            public double? FuelConsumption => DailyDatas.SumEx(dd => dd.FuelConsumption);
            public double? HeaterFuelConsumption => DailyDatas.SumEx(dd => dd.HeaterFuelConsumption);
            public double? TotalFuelConsumption
            {
                get
                {
                    // Includes heater fuel; a null in either part makes the whole total null.
                    return FuelConsumption + HeaterFuelConsumption;
                }
            }

            /// <summary>
            /// Takes the average of the daily values, without weighting each day by its engine
            /// hours.
            /// </summary>
            public double? EngineAverageSpeed => DailyDatas.AverageEx(dd => dd.EngineAverageSpeed);

            public double? EngineMaxSpeed => DailyDatas.MaxEx(dd => dd.EngineMaxSpeed);

            public double? UnderwayFuelRate
            {
                get
                {
                    // Underway fuel per underway engine hour: for example, 280 over 10 gives 28.
                    // The result is null when underway engine hours are zero, negative or null.
                    return UnderwayEngineHours > 0 ? UnderwayFuelConsumption / UnderwayEngineHours : (double?)null;
                }
            }

            public double? IdlingFuelRate
            {
                get
                {
                    return IdlingHours > 0 ? IdlingFuelConsumption / IdlingHours : (double?)null;
                }
            }

            public double? SpecificFuelConsumption
            {
                get
                {
                    // Underway fuel per unit of distance: for example, 280 over 120 gives about
                    // 2.33. The result is null when distance is not positive.
                    return Distance > 0 ? UnderwayFuelConsumption / Distance : (double?)null;
                }
            }

            public override string ToString()
            {
                return Name;
            }
        }

        public class DailyData
        {
            /// <summary>
            /// JsonProperty names must match the keys in the daily_data JSON. By default,
            /// Newtonsoft ignores unmapped keys, and absent keys leave the nullable values null.
            /// </summary>
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            [JsonProperty("distance")]
            public double? Distance { get; set; }

            public double? SpeedAverage
            {
                get
                {
                    // Same formulas as the ship level, applied to a single day's values.
                    return UnderwayHours > 0 ? Distance / UnderwayHours : (double?)null;
                }
            }

            [JsonProperty("underway")]
            public double? UnderwayHours { get; set; }

            [JsonProperty("at_anchor")]
            public double? AtAnchorHours { get; set; }

            [JsonProperty("idling")]
            public double? IdlingHours { get; set; }

            public double? UnderwayEngineHours
            {
                get
                {
                    return EngineHours - IdlingHours;
                }
            }

            [JsonProperty("engine_hours")]
            public double? EngineHours { get; set; }

            [JsonProperty("idling_fuel_consumption")]
            public double? IdlingFuelConsumption { get; set; }

            public double? UnderwayFuelConsumption
            {
                get
                {
                    return FuelConsumption - IdlingFuelConsumption;
                }
            }

            [JsonProperty("fuel_consumption")]
            public double? FuelConsumption { get; set; }

            [JsonProperty("heater_fuel_consumption")]
            public double? HeaterFuelConsumption { get; set; }

            public double? TotalFuelConsumption
            {
                get
                {
                    return FuelConsumption + HeaterFuelConsumption;
                }
            }

            [JsonProperty("engine_average_speed")]
            public double? EngineAverageSpeed { get; set; }

            [JsonProperty("engine_max_speed")]
            public double? EngineMaxSpeed { get; set; }

            public double? UnderwayFuelRate
            {
                get
                {
                    return UnderwayEngineHours > 0 ? UnderwayFuelConsumption / UnderwayEngineHours : (double?)null;
                }
            }

            public double? IdlingFuelRate
            {
                get
                {
                    return IdlingHours > 0 ? IdlingFuelConsumption / IdlingHours : (double?)null;
                }
            }

            public double? SpecificFuelConsumption
            {
                get
                {
                    return Distance > 0 ? UnderwayFuelConsumption / Distance : (double?)null;
                }
            }
        }

        /// <summary>
        /// Constant file name exposed through IReportData, the same for every run whatever the
        /// interval or ships.
        /// </summary>
        public string FileName => "port_tender_single_engine_daily";

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        /// <summary>
        /// The handler fills this in parallel, with one entry per requested ship id.
        /// </summary>
        public List<PortTenderData> Ships { get; set; } = new List<PortTenderData>();
    }
}
