/*
 * Holds the group-of-ships report: per ship, a list of daily records read from JSON through
 * snake_case JsonProperty names, plus ship totals. Those totals are recomputed from the daily
 * records on every property access rather than stored. Ratios return null when their divisor (run
 * hours, engine run time or distance) is zero or negative. Nullable sums use C# lifted arithmetic,
 * so one null operand makes the whole result null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.WelriZo.Cargo.GroupOfShips
{
    public class GroupOfShipsReportData : IReportData
    {
        public string FileName => "ship_group";

        public DateTime From { get; set; }
        public DateTime Till { get; set; }
        public List<ShipData> Ships { get; set; } = new List<ShipData>();

        public class ShipData
        {
            public int ShipId { get; set; }
            public string Name { get; set; }

            public double Distance => DailyDatas.Sum(dd => dd.Distance);
            /// <summary>
            /// Period speed is total distance over total run hours, not a mean of daily speeds;
            /// e.g. 120 in 10 h plus 80 in 6 h gives 200 / 16 = 12.5. An empty DailyDatas gives
            /// null.
            /// </summary>
            public double? AverageSpeed => DailyDatas.Sum(dd => dd.RunHours) <= 0 ? (double?) null : Distance / DailyDatas.Sum(dd => dd.RunHours);

            /// <summary>
            /// The ?? turns a null sum into zero run time, so the hourly-flow guards below see zero
            /// hours.
            /// </summary>
            public TimeSpan ME1RunTime => DailyDatas.Sum(dd => dd.ME1RunTime) ?? TimeSpan.Zero;
            public TimeSpan ME2RunTime => DailyDatas.Sum(dd => dd.ME2RunTime) ?? TimeSpan.Zero;
        
            public double? Shaft1AverageRPM => DailyDatas.AverageEx(dd => dd.Shaft1AverageRPM);
            public double? Shaft2AverageRPM => DailyDatas.AverageEx(dd => dd.Shaft2AverageRPM);

            /// <summary>
            /// Fuel per engine running hour; e.g. 300 consumed over 12 h gives 25. Null when the
            /// engine never ran or its consumption is null.
            /// </summary>
            public double? ME1AvgHourlyFuelFlow => ME1RunTime.TotalHours <= 0 ? (double?)null : ME1FuelConsumption / ME1RunTime.TotalHours;
            public double? ME2AvgHourlyFuelFlow => ME2RunTime.TotalHours <= 0 ? (double?)null : ME2FuelConsumption / ME2RunTime.TotalHours;
            /// <summary>
            /// Null if either engine's flow is null, for example when ME2 has no run time.
            /// </summary>
            public double? MEAvgHourlyFuelFlow => ME1AvgHourlyFuelFlow + ME2AvgHourlyFuelFlow;
        
            /// <summary>
            /// Fuel per unit of distance sailed, null when the total distance is zero or less.
            /// </summary>
            public double? ME1SpecificFuelConsumption => Distance <= 0 ? (double?)null : ME1FuelConsumption / Distance;
            public double? ME2SpecificFuelConsumption => Distance <= 0 ? (double?) null : ME2FuelConsumption / Distance;
            public double? SpecificFuelConsumption => ME1SpecificFuelConsumption + ME2SpecificFuelConsumption;
        
            public double? ME1FuelConsumption => DailyDatas.Sum(dd => dd.ME1FuelConsumption);
            public double? ME2FuelConsumption => DailyDatas.Sum(dd => dd.ME2FuelConsumption);
            public double? MEFuelConsumption => ME1FuelConsumption + ME2FuelConsumption;
            public double AuxFuelConsumption => DailyDatas.Sum(dd => dd.AuxFuelConsumption);
            public double BoilerFuelConsumption => DailyDatas.Sum(dd => dd.BoilerFuelConsumption);
            public double? FuelConsumption => MEFuelConsumption + AuxFuelConsumption + BoilerFuelConsumption;
            /// <summary>
            /// Set from outside rather than derived from the daily records; until it is set,
            /// DifferenceInFuelConsumption stays null.
            /// </summary>
            public double? FuelConsumptionByLLS { get; set; }
            public double? DifferenceInFuelConsumption => FuelConsumption - FuelConsumptionByLLS;

            /// <summary>
            /// Get-only, so callers fill it by adding records; every total above reads from it.
            /// </summary>
            public List<DailyData> DailyDatas { get; } = new List<DailyData>();

            public override string ToString() => Name;
        }

        public class DailyData
        {
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            [JsonProperty("run_hours")]
            public double RunHours { get; set; }

            [JsonProperty("distance")]
            public double Distance { get; set; }
            
            /// <summary>
            /// Taken from the JSON as is; the ship-level AverageSpeed is recomputed instead of
            /// averaging these.
            /// </summary>
            [JsonProperty("avg_speed")]
            public double? AverageSpeed { get; set; }

            /// <summary>
            /// Json.NET fills this private property because of JsonProperty; callers see the hours
            /// only as ME1RunTime.
            /// </summary>
            [JsonProperty("me1_run_hours")]
            private double ME1RunHours { get; set; }

            public TimeSpan ME1RunTime => TimeSpan.FromHours(ME1RunHours);

            [JsonProperty("me2_run_hours")]
            private double ME2RunHours { get; set; }

            public TimeSpan ME2RunTime => TimeSpan.FromHours(ME2RunHours);

            [JsonProperty("me1_avg_rpm")]
            public int? Shaft1AverageRPM { get; set; }

            [JsonProperty("me2_avg_rpm")]
            public int? Shaft2AverageRPM { get; set; }

            [JsonProperty("me1_fc")]
            public double? ME1FuelConsumption { get; set; }

            [JsonProperty("me2_fc")]
            public double? ME2FuelConsumption { get; set; }

            [JsonProperty("ae_calc_fc")]
            public double AuxFuelConsumption { get; set; }

            [JsonProperty("boiler_calc_fc")]
            public double BoilerFuelConsumption { get; set; }

            /// <summary>
            /// Same formulas as in ShipData, applied to this one day's values.
            /// </summary>
            public double? ME1AvgHourlyFuelFlow => ME1RunTime.TotalHours <= 0 ? (double?)null : ME1FuelConsumption / ME1RunTime.TotalHours;
            public double? ME2AvgHourlyFuelFlow => ME2RunTime.TotalHours <= 0 ? (double?)null : ME2FuelConsumption / ME2RunTime.TotalHours;
            public double? MEAvgHourlyFuelFlow => ME1AvgHourlyFuelFlow + ME2AvgHourlyFuelFlow;
        
            public double? ME1SpecificFuelConsumption => Distance <= 0 ? (double?)null : ME1FuelConsumption / Distance;
            public double? ME2SpecificFuelConsumption => Distance <= 0 ? (double?)null : ME2FuelConsumption / Distance;
            public double? SpecificFuelConsumption => ME1SpecificFuelConsumption + ME2SpecificFuelConsumption;
      
            public double? MEFuelConsumption => ME1FuelConsumption + ME2FuelConsumption;
            public double? FuelConsumption => MEFuelConsumption + AuxFuelConsumption + BoilerFuelConsumption;
        }
    }
}
