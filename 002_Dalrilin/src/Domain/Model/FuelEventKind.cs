using System.ComponentModel;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Source of a fuel event; the Description text is what the user sees.
    /// </summary>
    public enum FuelEventKind : short
    {
        /// <summary>
        /// Заправка ТРК
        /// </summary>
        [Description("ТРК")]
        EasyFuel = 1,

        /// <summary>
        /// Заправка с чека
        /// </summary>
        [Description("Чек")]
        Provider = 2,

        /// <summary>
        /// Ввод заправки в ручную
        /// </summary>
        [Description("Ручная")]
        Manual = 3,
    }
}
