namespace Dalrilin.UI.Models.FuelEvents
{
    /// <summary>
    /// Значения для массовой перепривязки выбранных событий ГСМ.
    /// Каждый флаг Apply* определяет, будет ли соответствующая привязка изменена у всех событий.
    /// </summary>
    public sealed class FuelEventBindingsValues
    {
        /// <summary>
        /// With an Apply flag set, a null id clears that binding.
        /// </summary>
        public bool ApplyGroup { get; set; }
        public int? GroupId { get; set; }

        public bool ApplyEquipment { get; set; }
        public int? EquipmentId { get; set; }

        public bool ApplyDriver { get; set; }
        public int? DriverId { get; set; }
    }
}
