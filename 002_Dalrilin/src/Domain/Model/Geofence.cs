/*
 * Geofence with a stored geometry, display settings and a JSON property bag. Polygon yields an
 * area shape in this order of preference: an explicitly assigned polygon, then Geometry if it is
 * already a polygon, then a buffer of width Wide around a point or line. PropertiesText reads and
 * writes the bag as compact JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using IPoint = NetTopologySuite.Geometries.Point;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using ILineString = NetTopologySuite.Geometries.LineString;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dalrilin.Domain.Model
{
    public class Geofence : Entity
    {
        private IPolygon _polygon;
        public long Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Color? Color { get; set; }
        public GeofenceType Type { get; set; }
        public IGeometry Geometry { get; set; }
        public int? Wide { get; set; }
        /// <summary>
        /// Recomputed on each read while nothing is assigned; assigning null returns to the derived
        /// shape, and any other geometry type, a null Geometry or a missing Wide yields null.
        /// </summary>
        public IPolygon Polygon {
            get {
                if (_polygon != null) return _polygon;
                if (Geometry is IPolygon) return (IPolygon) Geometry;
                if (Wide != null) {
                    // Wide is divided by 111120 before buffering, so a Wide of 1000 gives a buffer
                    // distance of about 0.009 in the geometry's units.
                    if (Geometry is IPoint || Geometry is ILineString) return (IPolygon) Geometry.Buffer(Wide.Value / 111120d);
                }
                return null;
            }
            set => _polygon = value;
        }
        public double? Area { get; set; }
        public double? Perimeter { get; set; }
        [Browsable(false)]
        public Dictionary<string, JToken> Properties { get; set; }
        public string PropertiesText
        {
            get
            {
                var data = (string) null;
                if (Properties != null) data = JsonConvert.SerializeObject(Properties, new JsonSerializerSettings() {ContractResolver = CamelCaseContractResolver, Formatting = Formatting.None, NullValueHandling = NullValueHandling.Ignore});
                return data;
            }
            set {
                // Any failure, including a null value, is caught and leaves Properties unchanged.
                try { Properties = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(value); }
                catch { }
            }
        }
        /// <summary>
        /// Geofence name text color
        /// </summary>
        public Color TextColor { get; set; } = System.Drawing.Color.Red;
        /// <summary>
        /// Geofence name text size
        /// </summary>
        public int TextSize { get; set; } = 10;
    }
}
