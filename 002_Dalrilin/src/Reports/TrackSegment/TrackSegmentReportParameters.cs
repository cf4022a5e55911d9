/*
 * Inputs for the track segment report: the unit, its timed points as time, longitude and latitude,
 * the two end geometries and a prepared map image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace Dalrilin.Reports.TrackSegment
{
	public class TrackSegmentReportParameters : ParametersBase
	{
		public long EquipmentId { get; set; }

		public IList<(DateTime time, double lon, double lat)> Points { get; set; }
		public IGeometry InitialPosition { get; set; }
		public IGeometry FinalPosition { get; set; }
		public Image Map { get; set; }
	}
}
