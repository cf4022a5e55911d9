/*
 * Shapes the group fuel-consumption report: a period, a list of ships, and for each ship the daily
 * rows read from JSON plus totals summed over those rows. DailyData maps dotted JSON keys onto run
 * hours and calculated consumption for two main engines, four auxiliaries and a boiler, and
 * derives a normal consumption from them. FuelConsumption has no JSON key and is filled in
 * separately. Each Difference compares it with the normal value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.WelriZo.River.GroupConsumption
{
    public class GroupConsumptionReportData : IReportData
    {
        public string FileName => "river_ship_group_consumption";
        public DateTime From { get; set; }
        public DateTime Till { get; set; }
        public List<OperationTimeData> Ships { get; set; } = new List<OperationTimeData>();

        /// <summary>
        /// Per-ship totals are computed on every read from DailyDatas, so they reflect whatever
        /// rows have been added and nothing is cached.
        /// </summary>
        public class OperationTimeData
        {
            public int ShipId { get; set; }
            public string Name { get; set; }
            public string RegistryNumber { get; set; }

            /// <summary>
            /// Get-only, so callers add rows to the existing list rather than replacing it.
            /// </summary>
            public List<DailyData> DailyDatas { get; } = new List<DailyData>();

            public double? Main1RunHours => DailyDatas.SumEx(dd => dd.Main1RunHours);
            public double? Main2RunHours => DailyDatas.SumEx(dd => dd.Main2RunHours);

            public double? Main1NormalConsumption => DailyDatas.SumEx(dd => dd.Main1NormalConsumption);
            public double? Main2NormalConsumption => DailyDatas.SumEx(dd => dd.Main2NormalConsumption);

            public double? Aux1RunHours => DailyDatas.SumEx(dd => dd.Aux1RunHours);
            public double? Aux2RunHours => DailyDatas.SumEx(dd => dd.Aux2RunHours);
            public double? Aux3RunHours => DailyDatas.SumEx(dd => dd.Aux3RunHours);
            public double? Aux4RunHours => DailyDatas.SumEx(dd => dd.Aux4RunHours);

            public double? Aux1NormalConsumption => DailyDatas.SumEx(dd => dd.Aux1NormalConsumption);
            public double? Aux2NormalConsumption => DailyDatas.SumEx(dd => dd.Aux2NormalConsumption);
            public double? Aux3NormalConsumption => DailyDatas.SumEx(dd => dd.Aux3NormalConsumption);
            public double? Aux4NormalConsumption => DailyDatas.SumEx(dd => dd.Aux4NormalConsumption);

            public double? BoilerRunHours => DailyDatas.SumEx(dd => dd.BoilerRunHours);
            public double? BoilerNormalConsumption => DailyDatas.SumEx(dd => dd.BoilerNormalConsumption);

            /// <summary>
            /// Unlike the other totals, this uses plain Sum over a non-nullable per-day value
            /// rather than SumEx, so it is 0 for a ship with no rows.
            /// </summary>
            public double NormalConsumption => DailyDatas.Sum(dd => dd.NormalConsumption);
            public double? FuelConsumption => DailyDatas.SumEx(dd => dd.FuelConsumption);

            /// <summary>
            /// Lifted subtraction: null whenever FuelConsumption is null, otherwise total fuel
            /// minus total normal consumption.
            /// </summary>
            public double? Difference => FuelConsumption - NormalConsumption;

            public override string ToString()
            {
                return Name;
            }
        }

        public class DailyData
        {
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            [JsonProperty("me.hours.1")]
            public double? Main1RunHours { get; set; }

            [JsonProperty("me.hours.2")]
            public double? Main2RunHours { get; set; }

            [JsonProperty("me.fc.calc.1")]
            public double? Main1NormalConsumption { get; set; }

            [JsonProperty("me.fc.calc.2")]
            public double? Main2NormalConsumption { get; set; }

            [JsonProperty("ae.hours.1")]
            public double? Aux1RunHours { get; set; }

            [JsonProperty("ae.hours.2")]
            public double? Aux2RunHours { get; set; }

            [JsonProperty("ae.hours.3")]
            public double? Aux3RunHours { get; set; }

            [JsonProperty("ae.hours.4")]
            public double? Aux4RunHours { get; set; }

            [JsonProperty("ae.fc.calc.1")]
            public double? Aux1NormalConsumption { get; set; }

            [JsonProperty("ae.fc.calc.2")]
            public double? Aux2NormalConsumption { get; set; }

            [JsonProperty("ae.fc.calc.3")]
            public double? Aux3NormalConsumption { get; set; }

            [JsonProperty("ae.fc.calc.4")]
            public double? Aux4NormalConsumption { get; set; }

            [JsonProperty("boiler.hours")]
            public double? BoilerRunHours { get; set; }

            [JsonProperty("boiler.fc.calc")]
            public double? BoilerNormalConsumption { get; set; }

            /// <summary>
            /// Missing values count as zero and the sum is divided by 1000. For example, Main1
            /// 1200, Aux1 300 and all others null give (1200 + 300) / 1000 = 1.5.
            /// </summary>
            public double NormalConsumption =>
                (Main1NormalConsumption.GetValueOrDefault() +
                 Main2NormalConsumption.GetValueOrDefault() +
                 Aux1NormalConsumption.GetValueOrDefault() +
                 Aux2NormalConsumption.GetValueOrDefault() +
                 Aux3NormalConsumption.GetValueOrDefault() +
                 Aux4NormalConsumption.GetValueOrDefault() +
                 BoilerNormalConsumption.GetValueOrDefault()) / 1000;

            /// <summary>
            /// No JsonProperty key is given here; the group handler assigns it after
            /// deserialization from fuel volume readings.
            /// </summary>
            public double? FuelConsumption { get; set; }
            /// <summary>
            /// Null when FuelConsumption is null. For example, 2.0 measured against the 1.5 above
            /// gives 0.5.
            /// </summary>
            public double? Difference => FuelConsumption - NormalConsumption;
        }
    }
}
