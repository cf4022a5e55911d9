using System.Runtime.Serialization;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Для обратной совместимости существующая модель учета расстояний перечислена как Metric.
    /// Значения перечислений заменены для единообразия формата в DTO.
    /// </summary>
    public enum MeasurementSystem
    {
        /// <summary>
        /// Метрическая система единиц
        /// </summary>
        [EnumMember(Value = "metric")]
        Metric = 0,

        /// <summary>
        /// Морская система единиц.<br />
        /// Кабельтовая (185.2 м) - основная единица измерения расстояния
        /// </summary>
        [EnumMember(Value = "nautical")]
        Nautical = 1

    }
}
