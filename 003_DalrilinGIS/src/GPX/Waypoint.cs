/*
 * Holds one GPX point: required latitude and longitude, optional fix-quality data and metadata,
 * and Speed and Course, which GpxWriter writes under extensions.
 */
using System;
using System.Collections.Generic;

namespace Dalrilin.GIS.GPX
{
	public class Waypoint
	{
		private readonly List<Link> _links = new List<Link>(0);

		public double Latitude { get; set; }
		public double Longitude { get; set; }

		public double? Elevation { get; set; }

		public DateTime? Time { get; set; }

		public double? MagneticVar;

		public double? GeoidHeight;

		public string Name { get; set; }

		public string Comment { get; set; }

		public string Description { get; set; }

		public string Source { get; set; }

		public IList<Link> Links { get { return _links; } }

		public string Symbol { get; set; }

		public string Type { get; set; }

		public string FixType;

		public int? Satelites;

		public double? Hdop;

		public double? Vdop;

		public double? Pdop;

		public double? AgeOfData;

		public int? DgpsId;

		/// <summary>
		/// True when either extension value is set; GpxWriter checks it before opening an
		/// extensions element.
		/// </summary>
		public bool HasExtensions { get { return Speed.HasValue || Course.HasValue; } }

		public double? Speed { get; set; }

		public double? Course { get; set; }
	}
}
