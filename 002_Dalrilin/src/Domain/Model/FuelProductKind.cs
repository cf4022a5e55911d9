using System.ComponentModel;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Stored as short starting at 1, so 0 is not a valid product.
    /// </summary>
    public enum FuelProductKind : short
    {
        /// <summary>
        /// ДТ
        /// </summary>
        [Description("ДТ")]
        Diesel = 1,

        /// <summary>
        /// ДТ Premium
        /// </summary>
        [Description("ДТ Premium")]
        DieselPremium = 2,

        /// <summary>
        /// АИ-92
        /// </summary>
        [Description("АИ-92")]
        Ai92 = 3,

        /// <summary>
        /// АИ-92 Premium
        /// </summary>
        [Description("АИ-92 Premium")]
        Ai92Premium = 4,

        /// <summary>
        /// АИ-95
        /// </summary>
        [Description("АИ-95")]
        Ai95 = 5,

        /// <summary>
        /// АИ-95 Premium
        /// </summary>
        [Description("АИ-95 Premium")]
        Ai95Premium = 6,

        /// <summary>
        /// АИ-98
        /// </summary>
        [Description("АИ-98")]
        Ai98 = 7,

        /// <summary>
        /// АИ-98 Premium
        /// </summary>
        [Description("АИ-98 Premium")]
        Ai98Premium = 8,

        /// <summary>
        /// АИ-100
        /// </summary>
        [Description("АИ-100")]
        Ai100 = 9,

        /// <summary>
        /// АИ-100 Premium
        /// </summary>
        [Description("АИ-100 Premium")]
        Ai100Premium = 10,

        /// <summary>
        /// Пропан
        /// </summary>
        [Description("Пропан")]
        Propane = 11,

        /// <summary>
        /// Метан
        /// </summary>
        [Description("Метан")]
        Methane = 12,

        /// <summary>
        /// AdBlue
        /// </summary>
        [Description("AdBlue")]
        AdBlue = 13,

        /// <summary>
        /// Омывающая жидкость
        /// </summary>
        [Description("Омывающая жидкость")]
        WasherFluid = 14,

    }

}
