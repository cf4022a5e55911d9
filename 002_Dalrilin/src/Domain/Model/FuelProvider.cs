using System.ComponentModel;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Поставщик топлива
    /// </summary>
    public enum FuelProvider
    {
        /// <summary>
        /// EasyFuel
        /// </summary>
        [Description("EasyFuel")]
        EasyFuel = 0,

        /// <summary>
        /// Передовые Платежные Решения
        /// </summary>
        [Description("Передовые Платежные Решения")]
        PPR = 1,

        /// <summary>
        /// Роснефть
        /// </summary>
        [Description("Роснефть")]
        Rosneft = 2,

        /// <summary>
        /// НТК Торпедо
        /// </summary>
        [Description("НТК Торпедо")]
        Torpedo = 3,

        /// <summary>
        /// Лукойл
        /// </summary>
        [Description("ЛУКОЙЛ")]
        Lukoil = 4,

        /// <summary>
        /// Автокарт-Юг
        /// </summary>
        [Description("Автокарт-Юг")]
        AutocardYug = 5,

        /// <summary>
        /// Газпром
        /// </summary>
        [Description("Газпром")]
        Gazprom = 6,

        /// <summary>
        /// E100
        /// </summary>
        [Description("E100")]
        E100 = 7,

        /// <summary>
        /// Гарвекс
        /// </summary>
        [Description("Гарвекс")]
        Garveks = 8,

        /// <summary>
        /// COMPAS
        /// </summary>
        [Description("COMPAS")]
        Compas = 9,

        /// <summary>
        /// OnlineOil
        /// </summary>
        [Description("OnlineOil")]
        OnlineOil = 10,

        /// <summary>
        /// МАСТЕРС
        /// </summary>
        [Description("МАСТЕРС")]
        Masters = 11,
    }

}
