/*
 * Analog reading holding raw and smoothed values plus optional location data; Race starts as NaN,
 * and SmoothedValue is virtual for subclasses.
 */
namespace Dalrilin.Sensors.Values
{
	public class AnalogValue : ValueBase
	{
		public double RawValue { get; set; }
        public double Race { get; set; } = double.NaN;
		public long? LocationId { get; set; }
		public System.DateTime? TimeDeterminingTheLocation { get; set; }
        public virtual double SmoothedValue { get; set; }

		public override string ToString()
		{
			return $"{Time} {RawValue} {SmoothedValue} {Value}";
		}
    }
}
