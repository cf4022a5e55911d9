/*
 * Describes one sensor activation period with start and end positions and locations, mileage and
 * an optional driver. Duration and Range are recomputed from Activated and Deactivated on each
 * read. The geometry and range members are hidden from property grids by Browsable(false).
 */
using System;
using System.ComponentModel;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports
{
	public class SensorOperation
	{
		public int SensorId { get; set; }
		public string SensorName { get; set; }
		public DateTime Activated { get; set; }
		public DateTime Deactivated { get; set; }
		public TimeSpan Duration => Deactivated - Activated;
		[Browsable(false)]
		public Range<DateTime> Range => new Range<DateTime>(Activated, Deactivated);
		[Browsable(false)]
		public IGeometry Position { get; set; }
		[Browsable(false)]
		public IGeometry FinalPosition { get; set; }
		public string Location { get; set; }
		public string FinalLocation { get; set; }
		public double Mileage { get; set; }
		public long? DriverId { get; set; }
		public string DriverName { get; set; }
	}
}
