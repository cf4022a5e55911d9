using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Sensors.Values
{
	/// <summary>
	/// Run of differentials that share one direction of change, classified as consumption, filling
	/// or theft.
	/// </summary>
	public class IntervalMonotonicity
	{
		#region Enums

		public enum EIntervalType { Consumption, Filling, Theft, Undefined, NonMonotone = Undefined }

		#endregion

		#region Fields

		/// <summary>
		/// Fluctuations shorter than this are treated as oscillation rather than a real change.
		/// </summary>
		public static readonly TimeSpan MaximumDurationOfTheOscillation = TimeSpan.FromMinutes(5);

		#endregion

		#region Properties

		/// <summary>
		/// Kept in insertion order; the time-based properties sort it themselves, so Merge may
		/// append out of order. Most properties throw when the list is empty.
		/// </summary>
		public List<Differential> Differentials { get; } = new List<Differential>();
		public EIntervalType IntervalType { get; set; }

		/// <summary> Пороговое значение разницы у скорости увеличения </summary>
		private readonly double _thresholdRateOfIncrease;

		/// <summary> Пороговое значение разницы у скорости уменьшения </summary>
		private readonly double _thresholdRateOfDecrease;

		/// <summary> Пороговое значение скорости </summary>
		private double ThresholdRate => Sign == -1 ? _thresholdRateOfDecrease : _thresholdRateOfIncrease;

		/// <summary> Время начала интервала </summary>
		public DateTime FromTime => Differentials.OrderBy(d => d.AnalogValue1.Time).First().AnalogValue1.Time;

		/// <summary> Время начала значимых изменений уровня топлива в интервале </summary>
		public DateTime BeginTime => Differentials.OrderBy(d => d.AnalogValue1.Time).FirstOrDefault(d => Math.Abs(d.Diff) >= ThresholdRate)?.AnalogValue2.Time ?? FromTime;

		/// <summary> Время окончания интервала </summary>
		public DateTime ToTime => Differentials.OrderBy(d => d.AnalogValue1.Time).Last().AnalogValue2.Time;

		/// <summary> Продолжительность интервала </summary>
		public TimeSpan Duration => ToTime - FromTime;

		/// <summary> Начальное значение </summary>
		public double InitialValue
		{
			// A negative start clamps to zero. A negative end shifts the start up by its
			// magnitude, e.g. start 5, end -3 gives 8.
			get
			{
				var value1 = Differentials.OrderBy(d => d.AnalogValue1.Time).First().AnalogValue1.SmoothedValue;
				var value2 = Differentials.OrderBy(d => d.AnalogValue1.Time).Last().AnalogValue2.SmoothedValue;
				if (Math.Sign(value1) == -1) return 0;
				if (Math.Sign(value2) == -1) return value1 + Math.Abs(value2);
				return value1;
			}
		}

		/// <summary> Конечное значение </summary>
		public double FinalValue
		{
			// Mirrors InitialValue: a negative end clamps to zero, and a negative start shifts the
			// end, e.g. start -2, end 7 gives 9.
			get
			{
				var value1 = Differentials.OrderBy(d => d.AnalogValue1.Time).First().AnalogValue1.SmoothedValue;
				var value2 = Differentials.OrderBy(d => d.AnalogValue1.Time).Last().AnalogValue2.SmoothedValue;
				if (Math.Sign(value2) == -1) return 0;
				if (Math.Sign(value1) == -1) return value2 + Math.Abs(value1);
				return value2;
			}
		}

		/// <summary> Скорость изменения значения </summary>
		public double Diff => Value / Differentials.Sum(d => d.Duration.TotalHours);

		/// <summary> Суммарное значения всех дифференциалов интервала </summary>
		public double Value => Differentials.Sum(d => d.Value);

		/// <summary> Знак </summary>
		public int Sign => Math.Sign(Value);

		/// <summary> Идентификатор местонахождение </summary>
		public long? LocationId => Differentials.OrderBy(d => d.AnalogValue1.Time).FirstOrDefault(d => Math.Abs(d.Diff) >= ThresholdRate)?.AnalogValue2.LocationId;

		/// <summary> Время определяющее местоположение </summary>
		public DateTime? TimeDeterminingTheLocation => Differentials.OrderBy(d => d.AnalogValue1.Time).FirstOrDefault(d => Math.Abs(d.Diff) >= ThresholdRate)?.AnalogValue2.TimeDeterminingTheLocation;

		#endregion

		/// <summary> Конструктор </summary>
		public IntervalMonotonicity(double thresholdRateOfIncrease, double thresholdRateOfDecrease)
		{
			// Separate thresholds let rises and falls use different sensitivity.
			_thresholdRateOfIncrease = thresholdRateOfIncrease;
			_thresholdRateOfDecrease = thresholdRateOfDecrease;
		}

		/// <summary> Добавить дифференциал </summary>
		public void Add(Differential differential) => Differentials.Add(differential);

		/// <summary> Слияние интервалов </summary>
		public void Merge(IntervalMonotonicity interval) => Differentials.AddRange(interval.Differentials);

		/// <summary> Строковое представление данных по интервалу </summary>
		public override string ToString()
		{
			return $@"{FromTime} {InitialValue:0.0} {FinalValue:0.0} {Value:0.0} {IntervalType}";
		}
	}
}
