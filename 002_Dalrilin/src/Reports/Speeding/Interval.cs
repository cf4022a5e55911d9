using System;
using System.ComponentModel;
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace Dalrilin.Reports.Speeding
{
	/// <summary>
	/// Представляет превышение скоростного режима (отрезок трека).
	/// </summary>
	public class Interval : IInterval
	{
		/// <summary>
		/// Отметка времени начала превышения.
		/// </summary>
		public DateTime Beginning { get; set; }

		/// <summary>
		/// Отметка времени последей точки превышения.
		/// </summary>
		public DateTime LastTime { get; set; }

		/// <summary>
		/// Отметка времени окончания превышения.
		/// </summary>
		public DateTime? End { get; set; }

		/// <summary>
		/// Длительность превышения.
		/// </summary>
		public TimeSpan Duration => LastTime - Beginning;

		/// <summary>
		/// Пробег при превышении.
		/// </summary>
		public double Mileage { get; set; }

		/// <summary>
		/// WKB представление трека превышения.
		/// </summary>
		[Browsable(false)]
		public IGeometry Geometry { get; set; }

		/// <summary>
		/// Ограничение скорости.
		/// </summary>
		public int SpeedLimit { get; set; }

		/// <summary>
		/// Максимальная скорость при превышении.
		/// </summary>
		public double MaxSpeed { get; set; }

		/// <summary>
		/// Средняя скорость при превышении.
		/// </summary>
		public double AvgSpeed { get; set; }

		/// <summary>
		/// Адрес.
		/// </summary>
		public string Address { get; set; }
	}
}
