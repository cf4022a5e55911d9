/*
 * Holds one track's optional metadata and its ordered segments for GpxWriter. Links and Segments
 * return the internal lists themselves, so callers fill them in place.
 */
using System;
using System.Collections.Generic;

namespace Dalrilin.GIS.GPX
{
	public class Track
	{
		private readonly List<Link> _links = new List<Link>(0);
		private readonly List<TrackSegment> _segments = new List<TrackSegment>(1);

		public string Name { get; set; }

		public string Comment { get; set; }

		public string Description { get; set; }

		public string Source { get; set; }

		public IList<Link> Links { get { return _links; } }

		public int? Number { get; set; }

		public string Type { get; set; }

		public IList<TrackSegment> Segments { get { return _segments; } }
	}
}
