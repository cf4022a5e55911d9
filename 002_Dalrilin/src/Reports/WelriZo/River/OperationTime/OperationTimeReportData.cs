using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Dalrilin.Extensions;
using Dalrilin.Reports;

namespace Dalrilin.Reports.WelriZo.River.OperationTime
{
    /// <summary>
    /// Содержит агрегированные данные об использовании судна между двумя датами
    /// </summary>
    public class OperationTimeReportData : IReportData
    {
        /// <summary>
        /// Base name used for the exported report file.
        /// </summary>
        public string FileName => "river_ship_operation_time_detail";

        /// <summary>
        /// Начало временного диапазона
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// Конец временного диапазона
        /// </summary>
        public DateTime Till { get; set; }

        /// <summary>
        /// Список судов
        /// </summary>
        public List<OperationTimeData> Ships { get; set; } = new List<OperationTimeData>();

        /// <summary>
        /// Содержит сводные данные об использовании судна за временной интервал
        /// </summary>
        public class OperationTimeData
        {
            /// <summary>
            /// Идентификатор судна
            /// </summary>
            public int ShipId { get; set; }

            /// <summary>
            /// Название судна
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Регистрационный номер судна
            /// </summary>
            public string RegistryNumber { get; set; }

            /// <summary>
            /// Список статистики по информации за день
            /// </summary>
            public List<DailyData> DailyDatas { get; } = new List<DailyData>();

            /// <summary>
            /// Количество моточасов главного двигателя 1
            /// </summary>
            public double? Main1RunHours => DailyDatas.SumEx(dd => dd.Main1RunHours);

            /// <summary>
            /// Количество моточасов главного двигателя 2
            /// </summary>
            public double? Main2RunHours => DailyDatas.SumEx(dd => dd.Main2RunHours);

            /// <summary>
            /// Нормальный расход топлива главного двигателя 1 (liter)
            /// </summary>
            public double? Main1NormalConsumption => DailyDatas.SumEx(dd => dd.Main1NormalConsumption);

            /// <summary>
            /// Нормальный расход топлива главного двигателя 2 (liter)
            /// </summary>
            public double? Main2NormalConsumption => DailyDatas.SumEx(dd => dd.Main2NormalConsumption);

            /// <summary>
            /// Количество моточасов вспомогательного двигателя 1
            /// </summary>
            public double? Aux1RunHours => DailyDatas.SumEx(dd => dd.Aux1RunHours);
            
            /// <summary>
            /// Количество моточасов вспомогательного двигателя 2
            /// </summary>
            public double? Aux2RunHours => DailyDatas.SumEx(dd => dd.Aux2RunHours);

            /// <summary>
            /// Количество моточасов вспомогательного двигателя 3
            /// </summary>
            public double? Aux3RunHours => DailyDatas.SumEx(dd => dd.Aux3RunHours);

            /// <summary>
            /// Количество моточасов вспомогательного двигателя 4
            /// </summary>
            public double? Aux4RunHours => DailyDatas.SumEx(dd => dd.Aux4RunHours);

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 1 (liter)
            /// </summary>
            public double? Aux1NormalConsumption => DailyDatas.SumEx(dd => dd.Aux1NormalConsumption);

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 2 (liter)
            /// </summary>
            public double? Aux2NormalConsumption => DailyDatas.SumEx(dd => dd.Aux2NormalConsumption);

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 3 (liter)
            /// </summary>
            public double? Aux3NormalConsumption => DailyDatas.SumEx(dd => dd.Aux3NormalConsumption);

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 4 (liter)
            /// </summary>
            public double? Aux4NormalConsumption => DailyDatas.SumEx(dd => dd.Aux4NormalConsumption);


            /// <summary>
            /// Количество моточасов котла
            /// </summary>
            public double? BoilerRunHours => DailyDatas.SumEx(dd => dd.BoilerRunHours);


            /// <summary>
            /// Нормальный расход топлива котла (liter)
            /// </summary>
            public double? BoilerNormalConsumption => DailyDatas.SumEx(dd => dd.BoilerNormalConsumption);

            /// <summary>
            /// Unlike the other totals this is never null: days with no normative data add 0 here.
            /// </summary>
            public double NormalConsumption => DailyDatas.Sum(dd => dd.NormalConsumption);

            /// <summary>
            /// Фактический расход топлива (liter)
            /// </summary>
            public double? FuelConsumption => DailyDatas.SumEx(dd => dd.FuelConsumption);

            /// <summary>
            /// Разница между нормальным значением расхода и фактическим
            /// </summary>
            public double? Difference => FuelConsumption - NormalConsumption;

            /// <summary>
            /// Shown wherever the ship object is displayed as text, for example in lists.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// One day of one ship as returned by the stored procedure; property names are bound to its
        /// JSON keys, so renaming a key on either side leaves the value null.
        /// </summary>
        public class DailyData
        {
            /// <summary>
            /// Дата, за которую были собраны данные
            /// </summary>
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            /// <summary>
            /// Количество моточасов главного двигателя 1
            /// </summary>
            [JsonProperty("me.hours.1")]
            public double? Main1RunHours { get; set; }

            /// <summary>
            /// Количество моточасов главного двигателя 2
            /// </summary>
            [JsonProperty("me.hours.2")]
            public double? Main2RunHours { get; set; }

            /// <summary>
            /// Нормальный расход топлива главного двигателя 1 (liter)
            /// </summary>
            [JsonProperty("me.fc.calc.1")]
            public double? Main1NormalConsumption { get; set; }

            /// <summary>
            /// Нормальный расход топлива главного двигателя 2 (liter)
            /// </summary>
            [JsonProperty("me.fc.calc.2")]
            public double? Main2NormalConsumption { get; set; }

            /// <summary>
            /// Количество моточасов вспомогательного двигателя 1
            /// </summary>
            [JsonProperty("ae.hours.1")]
            public double? Aux1RunHours { get; set; }

            /// <summary>
            /// Количество моточасов вспомогательного двигателя 2
            /// </summary>
            [JsonProperty("ae.hours.2")]
            public double? Aux2RunHours { get; set; }

            /// <summary>
            /// Количество моточасов вспомогательного двигателя 3
            /// </summary>
            [JsonProperty("ae.hours.3")]
            public double? Aux3RunHours { get; set; }

            /// <summary>
            /// Количество моточасов вспомогательного двигателя 4
            /// </summary>
            [JsonProperty("ae.hours.4")]
            public double? Aux4RunHours { get; set; }

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 1 (liter)
            /// </summary>
            [JsonProperty("ae.fc.calc.1")]
            public double? Aux1NormalConsumption { get; set; }

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 2 (liter)
            /// </summary>
            [JsonProperty("ae.fc.calc.2")]
            public double? Aux2NormalConsumption { get; set; }

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 3 (liter)
            /// </summary>
            [JsonProperty("ae.fc.calc.3")]
            public double? Aux3NormalConsumption { get; set; }

            /// <summary>
            /// Нормальный расход топлива вспомогательного двигателя 4 (liter)
            /// </summary>
            [JsonProperty("ae.fc.calc.4")]
            public double? Aux4NormalConsumption { get; set; }


            /// <summary>
            /// Количество моточасов котла
            /// </summary>
            [JsonProperty("boiler.hours")]
            public double? BoilerRunHours { get; set; }


            /// <summary>
            /// Нормальный расход топлива котла (liter)
            /// </summary>
            [JsonProperty("boiler.fc.calc")]
            public double? BoilerNormalConsumption { get; set; }

            /// <summary>
            /// Sums all normative parts, counting missing ones as 0, and divides by 1000, so the
            /// result is in a unit 1000 times larger than the parts. Example: 1200 + 800 = 2000
            /// gives 2. Difference subtracts this scaled value from FuelConsumption, so both must
            /// be in the same unit.
            /// </summary>
            public double NormalConsumption => ((Main1NormalConsumption ?? 0) + (Main2NormalConsumption ?? 0) + (Aux1NormalConsumption ?? 0) + (Aux2NormalConsumption ?? 0) + (Aux3NormalConsumption ?? 0) + (Aux4NormalConsumption ?? 0) + (BoilerNormalConsumption ?? 0)) / 1000;

            /// <summary>
            /// Фактический расход топлива (liter)
            /// </summary>
            public double? FuelConsumption { get; set; }

            /// <summary>
            /// Разница между нормальным значением расхода и фактическим
            /// </summary>
            public double? Difference => FuelConsumption - NormalConsumption;
        }
    }
}
