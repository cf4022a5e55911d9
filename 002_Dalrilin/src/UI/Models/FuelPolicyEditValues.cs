using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Models
{
    /// <summary>
    /// Модель значений для создания / редактирования политики лимитов.
    /// </summary>
    public sealed class FuelPolicyEditValues
    {
        public string Name { get; set; }

        /// <summary>
        /// Null limits mean no limit.
        /// </summary>
        public short? MaxLitersPerTx { get; set; }
        public int? WeekLiters { get; set; }
        public int? MonthLiters { get; set; }

        public AllowedDays AllowDays { get; set; }
        public AllowedHours AllowHours { get; set; }
    }
}
