/*
 * Holds one geocoding search result under the service's JSON field names, with a readable name
 * joined from non-blank address parts and a geometry parsed lazily from its WKT text.
 */
using System;
using System.Linq;

using IGeometry = NetTopologySuite.Geometries.Geometry;
using NetTopologySuite.IO;

namespace Dalrilin.GIS.OSM.Geocoding
{
	public class Place
	{
		public long place_id { get; set; }
		public string osm_type { get; set; }

		public long osm_id { get; set; }

		public double lat { get; set; }

		public double lon { get; set; }

		public string display_name { get; set; }

		public string Class { get; set; }

		public string Type { get; set; }

		public double importance { get; set; }

		public string geotext { get; set; }

		public Address Address { get; set; }

		public string Name
		{
			get
			{
				// Joins non-blank road, house number, county, state and country with ', '; road
				// 'Main' and house '5' with the rest blank give 'Main, 5'.
				return new[]
					   {
						   Address.road,
						   Address.house_number,
						   Address.county,
						   Address.state,
						   Address.country
					   }
					.Where(it => !string.IsNullOrWhiteSpace(it))
					.Aggregate("", (total, next) => !string.IsNullOrEmpty(total) ? total + ", " + next : next ?? "");
			}
		}

		private readonly WKTReader _reader = new WKTReader();
		private IGeometry _geometry;
		public IGeometry Geometry
		{
			get
			{
				// The parsed geometry is cached; when geotext is empty this returns null and
				// checks again on the next call.
				return _geometry ?? (_geometry = !string.IsNullOrEmpty(geotext) ? _reader.Read(geotext) : null);
			}
		}
	}
}
