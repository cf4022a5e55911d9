using System.Collections.Generic;

namespace Dalrilin.GIS.GPX
{
	/// <summary>
	/// Points is an owned list written in list order.
	/// </summary>
	public class TrackSegment
	{
		private readonly List<Waypoint> _points = new List<Waypoint>();

		public IList<Waypoint> Points { get { return _points; } }
	}
}
