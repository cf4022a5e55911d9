using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Extensions;

namespace Dalrilin.Reports.Speeding
{
	/// <summary>
	/// Представляет информацию о скоростном режиме для ТС.
	/// </summary>
	public class UnitData
	{
		/// <summary>
		/// Представляет идентификатор ТС.
		/// </summary>
		public int UnitId { get; set; }

		/// <summary>
		/// Представляет наименования ТС.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Государственный регистрационный номер.
		/// </summary>
		public string LicensePlate { get; set; }

		/// <summary>
		/// Список превышений скорости ТС.
		/// </summary>
		public List<Interval> Intervals { get; set; } = new List<Interval>();

		/// <summary>
		/// Количество превышений.
		/// </summary>
		public int Count => Intervals.Count;

		/// <summary>
		/// Суммарная длительность превышушения.
		/// </summary>
		public TimeSpan? Duration => Intervals.Sum(i => i.Duration);

		/// <summary>
		/// Суммарный пробег при превышении.
		/// </summary>
		public double? Mileage => Intervals.SumEx(i => i.Mileage);

		/// <summary>
		/// Максимальная скорость при превышении.
		/// </summary>
		public double? MaxSpeed => Intervals.MaxEx(i => i.MaxSpeed);
	}
}
