/*
 * Turns a list of waypoints into one GET to the routing service, and its JSON answer into a Route.
 * The constructor sets the options that every request shares. GetRoute adds one loc per waypoint,
 * checks the status, and reads the geometry either as an array or through Decode, which calls
 * DecodeValue twice per point. It takes the distance and time from the summary, and any exception
 * on the way becomes null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IPoint = NetTopologySuite.Geometries.Point;
using ILineString = NetTopologySuite.Geometries.LineString;
using NetTopologySuite.Geometries;
using Newtonsoft.Json.Linq;
using Dalrilin.GIS.OSM.Geocoding;
using Dalrilin.GIS.Routing;

namespace Dalrilin.GIS.OSM.Routing
{
	/// <summary>
	/// Asks the routing service (OSRM v4 "viaroute") for a route through the waypoints in order.
	/// </summary>
	public class OSRMRouter : IRouter
	{
		private const string BaseUrl = "https://router.geo.example/viaroute?";
		private static readonly GeometryFactory GeometryFactory = new GeometryFactory(new PrecisionModel(), 4326);
		private readonly HttpFetcher _httpFetcher;

		public OSRMRouter(IProxyProvider proxyProvider)
		{
			_httpFetcher = new HttpFetcher(BaseUrl)
							{
								WebProxy = proxyProvider.Proxy
							};

			_httpFetcher.RequestOptions.Add("z=18");
			_httpFetcher.RequestOptions.Add("output=json");
			_httpFetcher.RequestOptions.Add("instructions=false");
			_httpFetcher.RequestOptions.Add("alt=false");
			_httpFetcher.RequestOptions.Add("compression=false");
		}

		/// <summary>
		/// Null when the service finds no route (status 207), answers with another error, or cannot
		/// be asked.
		/// </summary>
		public IRoute GetRoute(IEnumerable<IPoint> waypoints)
		{
			try
			{
				// The service takes "lat,lon", in invariant culture.
				var locations = waypoints.Select(p => string.Format(CultureInfo.InvariantCulture, "loc={0},{1}", p.Y, p.X)).ToList();
				var response = JObject.Parse(_httpFetcher.GetContent(locations));

				// A missing or null status fails the int cast and lands in the catch, so it also
				// gives null.
				if ((EStatus) (int) response["status"] != EStatus.SUCCESSFUL)
				{
					return null;
				}

				// The geometry is [[lat,lon],…] when uncompressed, else a polyline of 1e-6 degrees.
				var geometry = response["route_geometry"];
				var coordinates = geometry.Type == JTokenType.String
					? Decode((string) geometry)
					: geometry.Select(c => new Coordinate((double) c[1], (double) c[0])).ToList();
				var summary = response["route_summary"];

				// total_distance is cut toward zero, e.g. 1234.9 gives 1234; total_time is taken
				// as seconds.
				return new Route(GeometryFactory.CreateLineString(coordinates.ToArray()),
					(int) (double) summary["total_distance"],
					TimeSpan.FromSeconds((double) summary["total_time"]));
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static List<Coordinate> Decode(string polyline)
		{
			var coordinates = new List<Coordinate>();
			// Each encoded pair is a delta from the previous point, so lat and lon keep running
			// sums. For example, deltas (55000000, 37000000) then (1000, -500) give the points
			// (37, 55) and (36.9995, 55.001).
			int index = 0, lat = 0, lon = 0;
			while (index < polyline.Length)
			{
				lat += DecodeValue(polyline, ref index);
				lon += DecodeValue(polyline, ref index);
				coordinates.Add(new Coordinate(lon / 1e6, lat / 1e6));
			}
			return coordinates;
		}

		private static int DecodeValue(string polyline, ref int index)
		{
			int result = 0, shift = 0, b;
			do
			{
				// Each char minus 63 is a 5-bit chunk, least significant first, and 0x20 set means
				// another chunk follows. A string cut off mid-value throws here, and GetRoute
				// turns that into null.
				b = polyline[index++] - 63;
				result |= (b & 0x1f) << shift;
				shift += 5;
			} while (b >= 0x20);
			// The low bit holds the sign: "A" gives chunk 2, so 1, and "@" gives chunk 1, so ~0 =
			// -1.
			return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
		}

		private class Route : IRoute
		{
			public Route(ILineString geometry, int distance, TimeSpan duration)
			{
				Geometry = geometry;
				Distance = distance;
				Duration = duration;
			}

			public ILineString Geometry { get; }

			public int Distance { get; }

			public TimeSpan Duration { get; }
		}
	}
}
