/*
 * Lists the providers a fuel card can belong to, each with a Description display text.
 * FuelCardRepository matches stored text against member names, case-sensitively, or by number, so
 * renaming or reordering members changes which stored values match.
 */
using Dalrilin.UI.Converters;
using System.ComponentModel;

namespace Dalrilin.Domain.Model
{
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum FuelCardProvider
    {
        [Description("EasyFuel")]
        EasyFuel,
        [Description("Передовые Платежные Решения")]
        PPR,
        [Description("Роснефть")]
        Rosneft,
        [Description("НТК Торпедо")]
        Torpedo,
        [Description("ЛУКОЙЛ")]
        Lukoil,
        [Description("Автокарт-Юг")]
        AutocardYug,
        [Description("Газпром")]
        Gazprom,
        [Description("E100")]
        E100,
        [Description("Гарвекс")]
        Garveks,
        [Description("COMPAS")]
        Compas,
        [Description("OnlineOil")]
        OnlineOil
    }
}
