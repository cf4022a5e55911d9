/*
 * Timestamped reading whose virtual Value subclasses may override; the two-argument constructor
 * sets the backing field directly and skips any override's setter.
 */
using System;

namespace Dalrilin.Sensors.Values
{
	public class ValueBase
	{
		private double _value;

		public DateTime Time { get; set; }

		public virtual double Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public ValueBase()
		{
		}

		public ValueBase(DateTime time, double value)
		{
			Time = time;
			_value = value;
		}

		public override string ToString()
		{
			return $"{Time} {Value}";
		}
	}
}
