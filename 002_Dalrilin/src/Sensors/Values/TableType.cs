/*
 * Aliases share values: Analog equals Adc (1), and Digital and Discrete both equal LLs (2).
 */
namespace Dalrilin.Sensors.Values
{
    public enum TableType
    {
        None,
        Adc,
        LLs,
        Analog = Adc,
        Digital = LLs,
        Discrete = LLs
    }
}
