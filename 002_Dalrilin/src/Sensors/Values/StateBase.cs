/*
 * One activation period with start and end positions; Duration and Range are recomputed from
 * Activated and Deactivated, and a Deactivated before Activated gives a negative Duration.
 */
using Dalrilin.Domain.Model;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using System;

namespace Dalrilin.Sensors.Values
{
	public class StateBase
	{
		public DateTime Activated { get; set; }
		public DateTime Deactivated { get; set; }
		public TimeSpan Duration => Deactivated - Activated;
		public Range<DateTime> Range => new Range<DateTime>(Activated, Deactivated);
		public IGeometry Position { get; set; }
		public IGeometry FinalPosition { get; set; }

		public override string ToString()
		{
			return $"{Activated} - {Deactivated} | {Duration}";
		}
	}
}
