/*
 * Chooses a fuel-volume sensor's data source: a digital interface over RS232 or RS485 (0), or an
 * analog input (1).
 */
using System.ComponentModel;
using Dalrilin.UI.Converters;

namespace Dalrilin.Sensors
{
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum EFuelVolumeSensorDataSource
    {
        [Description("Цифровой вход (RS232, RS485)")]
        DigitalInterface = 0,

        [Description("Аналоговый вход")]
        Analog = 1
    }
}
