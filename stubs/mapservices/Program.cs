// Stand-in for the map web services the client calls by fixed host (Nominatim /reverse and /search, OSRM v4 /viaroute; not reachable here):
// every answer is computed from the request and the places in places.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dalrilin.MapServices.Stub {
    internal static class Program {
        private const double ReverseRadius = 3000;   // m: farther from every place there is no address
        private const double SpeedKmh = 50;          // fixed speed of a route
        private static JArray _places;

        // Port: -p N or a bare number (default 7080).
        private static int Main(string[] args) {
            int port = 7080;
            for (int i = 0; i < args.Length; i++) {
                if ((args[i] == "-p" || args[i] == "--port") && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (int.TryParse(args[i], out var p)) port = p;
            }
            _places = JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "places.json"), Encoding.UTF8));
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} listening on http://127.0.0.1:{port}/ ({_places.Count} places)");
            while (true) {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context) {
            int status = 200;
            JToken body;
            try {
                var query = Query(context.Request.Url.Query);
                switch (context.Request.Url.AbsolutePath.TrimEnd('/')) {
                    case "/reverse": body = Reverse(query); break;
                    case "/search": body = Search(query); break;
                    case "/viaroute": body = Route(query); break;
                    default: status = 404; body = new JObject { ["error"] = "Unknown path" }; break;
                }
            }
            catch (Exception ex) {
                status = 400;
                body = new JObject { ["error"] = ex.Message };
            }
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {status} {context.Request.Url.PathAndQuery}");
            var bytes = new UTF8Encoding(false).GetBytes(body.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static ILookup<string, string> Query(string query) =>
            query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(part => part.Split(new[] { '=' }, 2))
                .ToLookup(kv => Unescape(kv[0]), kv => kv.Length > 1 ? Unescape(kv[1]) : "");

        private static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        private static double Number(string s) => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);

        // Great-circle distance in metres.
        private static double Distance(double lat1, double lon1, double lat2, double lon2) {
            const double r = 6371000, rad = Math.PI / 180;
            double a = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lon2 - lon1) * rad / 2), 2);
            return 2 * r * Math.Asin(Math.Sqrt(a));
        }

        private static string DisplayName(JToken place) =>
            string.Join(", ", new[] { "fuel", "house_number", "road", "county", "city", "state", "country" }
                .Select(k => (string)place["address"][k]).Where(v => !string.IsNullOrEmpty(v)));

        /// <summary>
        /// osm_type, class and importance are fixed here (node, place, 0.5), and osm_id repeats
        /// place_id. In Nominatim these come from the matched OpenStreetMap object.
        /// </summary>
        private static JObject Describe(JToken place) => new JObject {
            ["place_id"] = place["place_id"], ["licence"] = "Dalrilin stand-in", ["osm_type"] = "node", ["osm_id"] = place["place_id"],
            ["lat"] = ((double)place["lat"]).ToString(CultureInfo.InvariantCulture), ["lon"] = ((double)place["lon"]).ToString(CultureInfo.InvariantCulture),
            ["display_name"] = DisplayName(place), ["class"] = "place", ["type"] = place["address"]["fuel"] != null ? "fuel" : "house",
            ["importance"] = 0.5, ["address"] = place["address"].DeepClone()
        };

        // Nominatim /reverse: the nearest place within ReverseRadius, else no address.
        private static JToken Reverse(ILookup<string, string> q) {
            double lat = Number(q["lat"].First()), lon = Number(q["lon"].First());
            var nearest = _places.OrderBy(p => Distance(lat, lon, (double)p["lat"], (double)p["lon"])).FirstOrDefault();
            if (nearest == null || Distance(lat, lon, (double)nearest["lat"], (double)nearest["lon"]) > ReverseRadius)
                return new JObject { ["error"] = "Unable to geocode" };
            return Describe(nearest);
        }

        // Nominatim /search: places whose display name holds every word of q.
        private static JToken Search(ILookup<string, string> q) {
            var words = (q["q"].FirstOrDefault() ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            int limit = q["limit"].Any() ? int.Parse(q["limit"].First()) : 10;
            return new JArray(_places.Where(p => words.Length > 0 && words.All(w => DisplayName(p).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
                .Take(limit).Select(p => {
                    var o = Describe(p);
                    // geotext is added to every search result here, whereas Nominatim sends it
                    // only when polygon_text=1 is asked for.
                    o["geotext"] = string.Format(CultureInfo.InvariantCulture, "POINT({0} {1})", (double)p["lon"], (double)p["lat"]);
                    return o;
                }));
        }

        // OSRM v4 /viaroute: the waypoints joined; distance = sum of great-circle legs, time at SpeedKmh; 207 with fewer than two points.
        private static JToken Route(ILookup<string, string> q) {
            var points = q["loc"].Select(l => l.Split(',')).Select(l => new[] { Number(l[0]), Number(l[1]) }).ToList();
            if (points.Count < 2) return new JObject { ["status"] = 207, ["status_message"] = "Cannot find route between points" };
            double distance = points.Zip(points.Skip(1), (a, b) => Distance(a[0], a[1], b[0], b[1])).Sum();
            // start_point and end_point are always empty here, while OSRM v4 gives the street
            // names of the first and last point there.
            return new JObject {
                ["status"] = 0, ["status_message"] = "Found route between points",
                ["route_geometry"] = q["compression"].FirstOrDefault() == "false" ? (JToken)new JArray(points.Select(p => new JArray(p[0], p[1]))) : Encode(points),
                ["route_summary"] = new JObject {
                    ["total_distance"] = (int)Math.Round(distance), ["total_time"] = (int)Math.Round(distance / (SpeedKmh / 3.6)),
                    ["start_point"] = "", ["end_point"] = ""
                },
                ["via_points"] = new JArray(points.Select(p => new JArray(p[0], p[1]))),
                ["via_indices"] = new JArray(Enumerable.Range(0, points.Count))
            };
        }

        // Encoded polyline (lat, lon) with precision 1e-6, as OSRM v4 sends route_geometry.
        private static string Encode(IEnumerable<double[]> points) {
            var sb = new StringBuilder();
            long lastLat = 0, lastLon = 0;
            foreach (var p in points) {
                long lat = (long)Math.Round(p[0] * 1e6), lon = (long)Math.Round(p[1] * 1e6);
                foreach (var delta in new[] { lat - lastLat, lon - lastLon }) {
                    long v = delta < 0 ? ~(delta << 1) : delta << 1;
                    for (; v >= 0x20; v >>= 5) sb.Append((char)((0x20 | (v & 0x1f)) + 63));
                    sb.Append((char)(v + 63));
                }
                lastLat = lat;
                lastLon = lon;
            }
            return sb.ToString();
        }
    }
}
