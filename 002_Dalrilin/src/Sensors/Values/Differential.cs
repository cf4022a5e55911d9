/*
 * Derives from two analog readings the smoothed-value change, its sign, the elapsed time and the
 * hourly rate, recomputed on every read.
 */
using System;

namespace Dalrilin.Sensors.Values
{
	public class Differential
	{
		public AnalogValue AnalogValue1 { get; }
		public AnalogValue AnalogValue2 { get; }
		public double Value => AnalogValue2.SmoothedValue - AnalogValue1.SmoothedValue;
		public int Sign => Math.Sign(Value);
		public TimeSpan Duration => AnalogValue2.Time - AnalogValue1.Time;
		/// <summary>
		/// E.g. 40 then 34 over 30 minutes gives Value -6 and Diff -12 per hour; equal times divide
		/// by zero.
		/// </summary>
		public double Diff => Value / Duration.TotalHours;

		/// <summary> Конструктор </summary>
		/// <param name="analogValue1">Первый аналоговый параментр</param>
		/// <param name="analogValue2">Второй аналоговый параментр</param>
		public Differential(AnalogValue analogValue1, AnalogValue analogValue2)
		{
			AnalogValue1 = analogValue1;
			AnalogValue2 = analogValue2;
		}

		public override string ToString()
		{
			return $"{AnalogValue1.Time} {Value}";
		}
	}
}
