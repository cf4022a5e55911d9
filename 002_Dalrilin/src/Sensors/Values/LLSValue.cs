/*
 * Analog reading that also carries an optional temperature.
 */
namespace Dalrilin.Sensors.Values
{
	public class LLSValue : AnalogValue
	{
		public short? Temperature { get; set; }
	}
}
