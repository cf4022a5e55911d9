/*
 * Lists three data sources for a fuel-consumption sensor, each with a Russian display description:
 * absolute counter (0), incremental counter (1) and digital input (2).
 */
using System.ComponentModel;
using Dalrilin.UI.Converters;

namespace Dalrilin.Sensors
{
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum EFuelConsumptionSensorDataSource
    {
        [Description("Абсолютный счётчик")]
        AbsoluteCounter = 0,

        [Description("Инкрементальный счётчик")]
        IncrementalCounter = 1,

        [Description("Цифровой вход")]
        DigitalInput = 2
    }
}
