using Dalrilin.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.Summary
{
    /// <summary>
    /// All totals are recomputed from DailyDatas and Operations on each read. InitialVolume and
    /// FinalVolume call First and Last, so they throw while DailyDatas is empty.
    /// </summary>
    public class EquipmentData
    {
        /// <summary>
        /// Ид оборудования
        /// </summary>
        public long EquipmentId { get; set; }
        /// <summary>
        /// Модель оборудования
        /// </summary>
        public string EquipmentModel { get; set; }
        /// <summary>
        /// Имя объекта
        /// </summary>
        public string EquipmentName { get; set; }
        /// <summary>
        /// Пробег за период
        /// </summary>
        public double Mileage => DailyDatas.Sum(dd => dd.Mileage);
        /// <summary>
        /// Время в движении
        /// </summary>
        public TimeSpan MoveTime => TimeSpan.FromSeconds(DailyDatas.Sum(dd => dd.MoveTime.TotalSeconds));
        /// <summary>
        /// Продолжительность остановок
        /// </summary>
        public TimeSpan Parkings => TimeSpan.FromSeconds(DailyDatas.Sum(dd => dd.Parkings.TotalSeconds));
        /// <summary>
        /// Средняя скорость
        /// </summary>
        public double? AvgSpeed
        {
            get
            {
                // Below 2000 units of mileage, or with no movement time, no average speed is
                // reported, which also avoids dividing by zero.
                if (Mileage > 2000 && MoveTime.TotalSeconds > double.Epsilon)
                {
                    // The factor 3.6 turns mileage per second into per hour, a thousandth of the
                    // unit: 36000 over 3600 seconds gives 36.
                    return Mileage * 3.6 / MoveTime.TotalSeconds;
                }
                return null;
            }
        }
        /// <summary>
        /// Максимальная скорость
        /// </summary>
        public double? MaxSpeed => DailyDatas.Max(dd => dd.MaxSpeed);
        /// <summary>
        /// Начальный уровень топлива
        /// </summary>
        public double? InitialVolume => DailyDatas.OrderBy(dd => dd.Date).First().InitialVolume;
        /// <summary>
        /// Конечный уровень топлива
        /// </summary>
        public double? FinalVolume => DailyDatas.OrderBy(dd => dd.Date).Last().FinalVolume;
        /// <summary>
        /// Расход
        /// </summary>
        public double? Consumed { get; set; }
        /// <summary>
        /// Расход в движении
        /// </summary>
        public double? ConsumedInMotion => DailyDatas.SumEx(dd => dd.ConsumedInMotion);
        /// <summary>
        /// Потреблено на холостом ходу
        /// </summary>
        public double? ConsumedInIdle => DailyDatas.SumEx(dd => dd.ConsumedInIdle);
        /// <summary>
        /// Нормативный расход
        /// </summary>
        public double? NormalConsumption => DailyDatas.SumEx(dd => dd.NormalConsumption);
        /// <summary>
        /// Заправлено/слито
        /// </summary>
        public double? Filled => DailyDatas.SumEx(dd => dd.Filled);
        /// <summary>
        /// Украдено
        /// </summary>
        public double? Stolen => DailyDatas.SumEx(dd => dd.Stolen);
        /// <summary>
        /// Время работы двигателя
        /// </summary>
        public TimeSpan? EngineHours => DailyDatas.Sum(dd => dd.EngineHours);
        /// <summary>
        /// время работы двигателя на холостых
        /// </summary>
        public TimeSpan? Idling => DailyDatas.Sum(dd => dd.Idling);
        /// <summary>
        /// Удельный расход
        /// </summary>
        public double? AvgConsumption
        {
            get
            {
                // A null Consumed compares as false, so it yields null just like a zero one. The
                // result is per 100 of a thousand mileage units: 10 consumed over 50000 gives 10 *
                // 100 * 1000 / 50000 = 20.
                return Consumed > double.Epsilon && Mileage > 2000 ?
                    (Consumed * 100) * 1000 / Mileage :
                    (double?)null;
            }
        }
        /// <summary>
        /// Средний расход топлива в единицу времени
        /// </summary>
        public double? FuelFlow
        {
            get
            {
                // A null or near-zero Consumed gives no flow rather than a zero rate.
                if (Consumed > double.Epsilon)
                {
                    // Divides by engine hours only when they are present and nonzero: 12 consumed
                    // over 4 hours gives 3 per hour.
                    if (EngineHours.HasValue && EngineHours.Value.TotalHours > double.Epsilon) { return Consumed / EngineHours.Value.TotalHours; }
                }
                return null;
            }
        }
        /// <summary>
        /// Данные по дневным нормам
        /// </summary>
        public List<DailyData> DailyDatas { get; } = new List<DailyData>();
        /// <summary>
        /// Данные по заправкам
        /// </summary>
        public List<Operation> Operations { get; } = new List<Operation>();
        /// <summary>
        /// Итого заправлено
        /// </summary>
        public double? TotalFilled => Operations.Where(op => op.Volume > 0).SumEx(op => op.Volume);
        /// <summary>
        /// Выдано по счетам
        /// </summary>
        public double? Registered => Operations.SumEx(op => op.Registered);
        /// <summary>
        /// Разница между заправлено и выдано по счетам
        /// </summary>
        public double? Difference => TotalFilled.GetValueOrDefault() - Registered.GetValueOrDefault();
    }
}
