/*
 * Enumerates sensor kinds, each with a Russian Description attribute and an explicit number from 0
 * to 9. Unknown is 0, so a default-initialized field of this type reads as an undetermined sensor
 * type. The EnumTypeConverter attribute attaches a custom type converter to the enum.
 */
using System.ComponentModel;
using Dalrilin.UI.Converters;

namespace Dalrilin.Sensors
{
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum ESensorType
    {
        [Description("Тип датчика не определен")]
        Unknown = 0,

        [Description("Объём топлива в баке")]
        FuelVolume = 1,

        [Description("Суммарный объём топлива в баках ТС")]
        TotalVolumeOfFuel = 2,

        [Description("Датчик расхода топлива")]
        FuelConsumption = 3,

        [Description("Двигатель")]
        Engine = 4,

        [Description("Аналоговый датчик")]
        Analog = 5,

        [Description("Цифровой датчик")]
        Digital = 6,

        [Description("Внешний источник питания")]
        ExternalPower = 7,

        [Description("Датчик температуры")]
        Temperature = 8,

        [Description("Горелка")]
        Burner = 9
    }
}
