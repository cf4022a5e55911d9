/*
 * Models the auxiliary engine report as one ShipData per ship, each holding per-day AuxDailyData
 * rows deserialized from JSON. Every ship-level figure is computed from those rows on each read,
 * so totals change as rows are added. Average loads are null rather than divided when the run time
 * is not positive.
 */
namespace Dalrilin.Reports.WelriZo.Cargo.AuxEngines
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;

    using Dalrilin.Extensions;

    public class AuxEnginesReportData : IReportData
    {
        public string FileName => @"ship_aux_engines";

        public DateTime From { get; set; }

        public DateTime Till { get; set; }

        public List<ShipData> Ships { get; set; } = new List<ShipData>();

        public class ShipData
        {
            public int ShipId { get; set; }

            public string Name { get; set; }

            public TimeSpan? Aux1RunTime => DailyDatas.Sum(dd => dd.Aux1RunTime);

            public TimeSpan? Aux2RunTime => DailyDatas.Sum(dd => dd.Aux2RunTime);

            public TimeSpan? Aux3RunTime => DailyDatas.Sum(dd => dd.Aux3RunTime);

            /// <summary>
            /// Weighted by run time, not a mean of daily averages: days of 240 over 8 h and 60 over
            /// 4 h give 300 / 12 = 25, not (30 + 15) / 2 = 22.5. A null or zero total run time
            /// fails the lifted comparison, so the result is null instead of a division by zero.
            /// </summary>
            public double? Aux1AverageLoad
                => Aux1RunTime?.TotalHours > 0
                       ? DailyDatas.Sum(dd => dd.Aux1ElectricEnergyConsumption) / Aux1RunTime?.TotalHours
                       : null;

            public double? Aux2AverageLoad
                => Aux2RunTime?.TotalHours > 0
                       ? DailyDatas.Sum(dd => dd.Aux2ElectricEnergyConsumption) / Aux2RunTime?.TotalHours
                       : null;

            public double? Aux3AverageLoad
                => Aux3RunTime?.TotalHours > 0
                       ? DailyDatas.Sum(dd => dd.Aux3ElectricEnergyConsumption) / Aux3RunTime?.TotalHours
                       : null;

            public double? Aux1FuelConsumption => DailyDatas.Sum(dd => dd.Aux1FuelConsumption);

            public double? Aux2FuelConsumption => DailyDatas.Sum(dd => dd.Aux2FuelConsumption);

            public double? Aux3FuelConsumption => DailyDatas.Sum(dd => dd.Aux3FuelConsumption);

            /// <summary>
            /// Summed from each day's combined total, so a day missing any one engine's figure
            /// offers null here rather than its partial sum.
            /// </summary>
            public double? FuelConsumption => DailyDatas.Sum(dd => dd.FuelConsumption);

            public double? ElectricEnergyConsumption => DailyDatas.Sum(dd => dd.ElectricEnergyConsumption);

            public override string ToString() => Name;

            /// <summary>
            /// Getter-only, so the handler appends to this list in the order rows arrive rather
            /// than replacing it.
            /// </summary>
            public List<AuxDailyData> DailyDatas { get; } = new List<AuxDailyData>();
        }

        /// <summary>
        /// One day of one ship's readings; the attribute names match the keys of the JSON object
        /// each row carries.
        /// </summary>
        public class AuxDailyData
        {
            [JsonProperty("date")]
            public DateTime Date { get; set; }
            
            /// <summary>
            /// Private, yet still filled by Json.NET because of the attribute; the raw hours are
            /// exposed only as the TimeSpan below.
            /// </summary>
            [JsonProperty("ae1_run_hours")]
            private double? Aux1RunHours { get; set; }

            /// <summary>
            /// Null stays null; 1.5 hours becomes a 1 h 30 min span.
            /// </summary>
            public TimeSpan? Aux1RunTime => Aux1RunHours != null ? TimeSpan.FromHours(Aux1RunHours.Value) : (TimeSpan?)null;

            [JsonProperty("ae2_run_hours")]
            private double? Aux2RunHours { get; set; }

            public TimeSpan? Aux2RunTime => Aux2RunHours != null ? TimeSpan.FromHours(Aux2RunHours.Value) : (TimeSpan?)null;

            [JsonProperty("ae3_run_hours")]
            private double? Aux3RunHours { get; set; }

            public TimeSpan? Aux3RunTime => Aux3RunHours != null ? TimeSpan.FromHours(Aux3RunHours.Value) : (TimeSpan?)null;

            /// <summary>
            /// Needs the energy figure and a positive run time: 480 over 12 hours gives 40, while a
            /// missing value or a zero-hour day gives null.
            /// </summary>
            public double? Aux1AverageLoad
                => Aux1ElectricEnergyConsumption.HasValue && Aux1RunTime != null && Aux1RunTime.Value.TotalHours > 0
                       ? Aux1ElectricEnergyConsumption.Value / Aux1RunTime.Value.TotalHours
                       : (double?)null;

            public double? Aux2AverageLoad
                => Aux2ElectricEnergyConsumption.HasValue && Aux2RunTime != null && Aux2RunTime.Value.TotalHours > 0
                       ? Aux2ElectricEnergyConsumption.Value / Aux2RunTime.Value.TotalHours
                       : (double?)null;

            public double? Aux3AverageLoad
                => Aux3ElectricEnergyConsumption.HasValue && Aux3RunTime != null && Aux3RunTime.Value.TotalHours > 0
                       ? Aux3ElectricEnergyConsumption.Value / Aux3RunTime.Value.TotalHours
                       : (double?)null;
            
            [JsonProperty("ae1_calc_fc")]
            public double? Aux1FuelConsumption { get; set; }

            [JsonProperty("ae2_calc_fc")]
            public double? Aux2FuelConsumption { get; set; }

            [JsonProperty("ae3_calc_fc")]
            public double? Aux3FuelConsumption { get; set; }

            /// <summary>
            /// Lifted addition: if any one engine's figure is null the total is null, so 1.5 + null
            /// + 2 yields null, not 3.5.
            /// </summary>
            public double? FuelConsumption
                => Aux1FuelConsumption + Aux2FuelConsumption + Aux3FuelConsumption;

            [JsonProperty("ae1_eec")]
            public double? Aux1ElectricEnergyConsumption { get; set; }

            [JsonProperty("ae2_eec")]
            public double? Aux2ElectricEnergyConsumption { get; set; }

            [JsonProperty("ae3_eec")]
            public double? Aux3ElectricEnergyConsumption { get; set; }

            public double? ElectricEnergyConsumption
                => Aux1ElectricEnergyConsumption + Aux2ElectricEnergyConsumption + Aux3ElectricEnergyConsumption;
        }
    }
}
