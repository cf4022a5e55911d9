/*
 * Tests the map editing and data tools: great-circle distances, KML export and import of
 * geofences, dragging polygon vertices, saving a geofence layer's edits, and reverse geocoding
 * that names a zone before asking the address service. NewMap builds an 800x800 OSM control with a
 * scale of 2000 around the point where the test squares sit. GeofenceStore is an in-memory
 * repository: GetAll returns the constructor's geofences, while Add, Edit and Delete calls go into
 * separate lists that the tests read back. Fake builds Castle proxies of interfaces whose named
 * members return canned values. NewUi nests these proxies to give the geofence layer its access
 * rights, user settings and repository.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Castle.DynamicProxy;
using NetTopologySuite.Geometries;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.GIS;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Geocoding;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.OSM.Geocoding;
using Dalrilin.GIS.Shapes;
using Dalrilin.GIS.Tools;
using Dalrilin.UI;
using Xunit;
using Circle = Dalrilin.GIS.Shapes.Circle;
using Polygon = NetTopologySuite.Geometries.Polygon;
using Color = System.Drawing.Color;
using IPoint = NetTopologySuite.Geometries.Point;
using ScreenPoint = System.Drawing.Point;

namespace Dalrilin.Tests
{
    public class MapToolsTests
    {
        /// <summary>
        /// Both cases lie on the equator, so the expected length is the arc of the given longitude
        /// span.
        /// </summary>
        [Theory]
        [InlineData(1, 111226.3)]
        // A third of the globe: an arctangent without the quadrant gave a negative length here.
        [InlineData(120, 13347150.6)]
        public void Ruler_measures_great_circle_metres(double longitude, double metres)
        {
            // Precision 0 rounds both values to whole metres before comparing.
            Assert.Equal(metres, Ruler.Measure(new IPoint(0, 0), new IPoint(longitude, 0)), 0);
        }

        [Fact]
        public void Kml_export_then_import_keeps_shapes_colours_and_widths()
        {
            var source = new GeofenceStore(
                new Geofence { Id = 1, Name = "Поле", Type = GeofenceType.Polygon, Color = Color.FromArgb(150, 200, 30, 10),
                    Geometry = Square(37.60, 55.75, 0.01) },
                new Geofence { Id = 2, Name = "Склад", Type = GeofenceType.Circle, Color = Color.FromArgb(150, 250, 60, 0), Wide = 300,
                    Geometry = new IPoint(37.63, 55.752) { SRID = 4326 } },
                new Geofence { Id = 3, Name = "Дорога", Type = GeofenceType.Line, Color = Color.FromArgb(150, 10, 120, 220), Wide = 80,
                    Geometry = new LineString(new[] { new Coordinate(37.6, 55.7), new Coordinate(37.7, 55.8) }) { SRID = 4326 } });
            var file = Path.GetTempFileName();
            using (var stream = File.Create(file))
                new KmlWriter(source).Write(stream);

            var target = new GeofenceStore();
            // The group repository answers GetAll with no groups; imported geofences reach the
            // store through Add and collect in Added.
            new KmlReader(Fake<IGeofenceGroupRepository>(("GetAll", new GeofenceGroup[0])), target).Read(file);

            Assert.Equal(3, target.Added.Count);
            foreach (var expected in source.GetAll())
            {
                // Matched by name because import order is not checked; Single also fails if a name
                // comes in twice.
                var imported = target.Added.Single(g => g.Name == expected.Name);
                Assert.Equal(expected.Type, imported.Type);
                // Compared as ARGB so that the alpha channel counts as well.
                Assert.Equal(expected.Color.Value.ToArgb(), imported.Color.Value.ToArgb());
                Assert.Equal(expected.Wide, imported.Wide);
                // EqualsExact also requires the same vertex count and order, within 1e-9 degrees.
                Assert.True(expected.Geometry.EqualsExact(imported.Geometry, 1e-9));
            }
        }

        [Fact]
        public void Kml_import_takes_an_unnamed_placemark_with_one_western_tuple_a_line()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, string.Join("\n",
                "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document><Placemark>",
                "<Polygon><outerBoundaryIs><LinearRing><coordinates>",
                "-70.10,40.10,0", "-70.00,40.10,0", "-70.00,40.20,0", "-70.10,40.10,0",
                "</coordinates></LinearRing></outerBoundaryIs></Polygon>",
                "</Placemark></Document></kml>"));

            var target = new GeofenceStore();
            new KmlReader(Fake<IGeofenceGroupRepository>(("GetAll", new GeofenceGroup[0])), target).Read(file);

            var imported = Assert.Single(target.Added);
            // A placemark without a name imports with an empty name, not null.
            Assert.Equal("", imported.Name);
            // Four x values, the closing vertex included, with their negative signs and order
            // kept.
            Assert.Equal(new[] { -70.1, -70.0, -70.0, -70.1 }, imported.Geometry.Coordinates.Select(c => c.X));
        }

        [Fact]
        public void Polygon_vertex_dragged_onto_the_opposite_edge_goes_back()
        {
            var map = NewMap();
            // A closed triangle in screen pixels with its base on y=500 and its apex at (400,
            // 300).
            var ring = new[] { new ScreenPoint(300, 500), new ScreenPoint(500, 500), new ScreenPoint(400, 300), new ScreenPoint(300, 500) };
            // Vertices are converted through the same map, so the later GeoToScreen gives back
            // these pixels.
            var geofence = new Geofence { Type = GeofenceType.Polygon, Geometry = new Polygon(new LinearRing(ring.Select(p => map.ScreenToGeo(p).Coordinate).ToArray())) { SRID = 4326 } };
            var shape = new Dalrilin.GIS.Shapes.Polygon(map, Cursors.Default, geofence);
            // One press, move and release with the left button, as a pointer drag.
            void Drag(int x, int y, int toX, int toY)
            {
                shape.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                shape.MouseMove(new MouseEventArgs(MouseButtons.Left, 0, toX, toY, 0));
                shape.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, toX, toY, 0));
            }

            // Selects the triangle, drags its top vertex onto the base, then moves the left vertex up a little.
            shape.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, 400, 450, 0));
            // (400, 450) lies inside the triangle, so this click selects the shape before any
            // vertex drag.
            shape.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, 400, 450, 0));
            // Puts the apex on the base, so the three vertices become collinear.
            Drag(400, 300, 400, 500);
            Drag(300, 500, 350, 450);

            // The apex is back at (400, 300), and both the first and the closing vertex moved to
            // (350, 450), so the ring stays closed.
            Assert.Equal(new[] { new ScreenPoint(350, 450), new ScreenPoint(500, 500), new ScreenPoint(400, 300), new ScreenPoint(350, 450) },
                geofence.Geometry.Coordinates.Select(c => map.GeoToScreen(new IPoint(c) { SRID = 4326 })));
        }

        [Fact]
        public void Geofence_layer_saves_added_moved_and_deleted_shapes()
        {
            var map = NewMap();
            // The circle sits 0.006° east of the polygon, about 375 m at this latitude, inside the
            // 1000 m half-width of the 2000 m view.
            var polygon = new Geofence { Id = 1, Name = "Поле", Type = GeofenceType.Polygon, Geometry = Square(37.60, 55.75, 0.002) };
            var circle = new Geofence { Id = 2, Name = "Склад", Type = GeofenceType.Circle, Wide = 100, Geometry = new IPoint(37.606, 55.75) { SRID = 4326 } };
            var store = new GeofenceStore(polygon, circle);
            var properties = new UserProperties();
            // Both ids are listed as visible in the user's settings, which the layer reads through
            // NewUi.
            properties.VisibleGeofences.Add(1);
            properties.VisibleGeofences.Add(2);
            var layer = new GeofenceLayer("Геозоны", true, NewUi(store, properties));
            layer.SetMap(map);
            layer.LoadIntersectingLayerData(map.Envelope);
            // A copy kept before the move, because the check later looks at the same polygon
            // object.
            var original = (Geometry) polygon.Geometry.Copy();

            // Moves the loaded polygon the way the edit tool does.
            var tool = new SelectTool(null, new List<EditableLayer> { layer });
            tool.SetMap(map);
            var centre = map.GeoToScreen(new IPoint(37.60, 55.75));
            // Hovers first with no button pressed, then presses at the polygon's centre.
            tool.MouseMove(new MouseEventArgs(MouseButtons.None, 0, centre.X, centre.Y, 0));
            tool.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, centre.X, centre.Y, 0));
            // Drags 20 pixels right and 10 down.
            tool.MouseMove(new MouseEventArgs(MouseButtons.Left, 0, centre.X + 20, centre.Y + 10, 0));
            tool.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, centre.X + 20, centre.Y + 10, 0));

            layer.Single(s => s.Geofence == circle).Delete();
            // A new circle placed at screen point (100, 100).
            var added = new Circle(map, Cursors.Default, new ScreenPoint(100, 100));
            layer.Add(added);
            // Save sends each kind of change to the store once: the new circle to Add, the moved
            // polygon to Edit, and the deleted circle to Delete.
            layer.Save();

            Assert.Equal(new[] { added.Geofence }, store.Added);
            Assert.Equal(new[] { polygon }, store.Edited);
            Assert.False(polygon.Geometry.EqualsExact(original));
            Assert.Equal(new[] { circle }, store.Deleted);
        }

        [Fact]
        public void Geocoder_names_the_zone_inside_and_asks_the_address_service_outside()
        {
            // Falls back to a local service when the variable is unset, and leaves it alone when
            // set.
            if (Environment.GetEnvironmentVariable("DALRILIN_MAP_SERVICES") == null)
                Environment.SetEnvironmentVariable("DALRILIN_MAP_SERVICES", "http://127.0.0.1:7080");
            var settings = Fake<IGeocodingSettingsRepository>(("Get", new GeocodingSettings()));
            // A 0.004° square named as a zone, the only geofence the zone provider can find.
            var zones = new GeofenceStore(new Geofence { Id = 1, Name = "Склад", Type = GeofenceType.Polygon, Area = 1, Geometry = Square(37.60, 55.75, 0.002) });
            var osm = new OSMGeocodingProvider(settings, Fake<IProxyProvider>());
            var geocoder = new Geocoder(osm, new List<IGeocodingProvider> { osm, new GeofenceGeocodingProvider(settings, zones) });

            // The square's centre is inside the zone, so the zone's name comes back.
            Assert.Equal("Склад", geocoder.ReverseGeocoding(new IPoint(37.60, 55.75)));
            // 0.03° east is outside the square, so the answer is the address returned by the OSM
            // provider.
            Assert.Equal("Кленовый проспект 14, Дальрилинск, Дальрилинская область", geocoder.ReverseGeocoding(new IPoint(37.63, 55.752)));
        }

        private static IMapControl NewMap()
        {
            var manager = new MapControlManager { Size = new Size(800, 800) };
            manager.MapType = MapTypes.OSM;
            var map = manager.ActiveMapControl;
            map.SetNewArea(new IPoint(37.60, 55.75), 2000);
            return map;
        }

        private static IUiAggregateService NewUi(IGeofenceRepository geofences, UserProperties properties)
        {
            // Each member not named here returns its default, such as false, null or 0.
            return Fake<IUiAggregateService>(
                ("ACL", Fake<IACL>(("AccountACL", Fake<IAccountACL>(("GeofencesView", true))))),
                ("EquipmentMarkerAggregateService", Fake<IEquipmentMarkerAggregateService>(("UserSettings", Fake<IUserSettingsRepository>(("Get", properties))))),
                ("GeofenceUnitOfWork", Fake<IGeofenceUnitOfWork>(("GeofenceRepository", geofences))));
        }

        private static Polygon Square(double x, double y, double half)
        {
            // Five coordinates from the lower-left corner round and back to it; with half 0.002
            // each side is 0.004°.
            return new Polygon(new LinearRing(new[]
            {
                new Coordinate(x - half, y - half), new Coordinate(x + half, y - half), new Coordinate(x + half, y + half),
                new Coordinate(x - half, y + half), new Coordinate(x - half, y - half)
            })) { SRID = 4326 };
        }

        private class Ruler : DistanceTool
        {
            public static double Measure(IPoint a, IPoint b) => Length(a, b);
        }

        /// <summary>
        /// Keeps the geofences it is given and records what is sent to it.
        /// </summary>
        private class GeofenceStore : IGeofenceRepository
        {
            /// <summary>
            /// GetAll serves only these, so adding to the store does not change what it returns.
            /// </summary>
            private readonly List<Geofence> _geofences;
            public readonly List<Geofence> Added = new List<Geofence>();
            public readonly List<Geofence> Edited = new List<Geofence>();
            public readonly List<Geofence> Deleted = new List<Geofence>();

            public GeofenceStore(params Geofence[] geofences)
            {
                _geofences = geofences.ToList();
            }

            public event EventHandler Changed;
            public void PerformChanged() => Changed?.Invoke(this, EventArgs.Empty);
            public void Add(Geofence entity) => Added.Add(entity);
            public void Edit(Geofence entity) => Edited.Add(entity);
            public void Delete(Geofence entity) => Deleted.Add(entity);
            public IEnumerable<Geofence> GetAll() => _geofences;
            /// <summary>
            /// Null when no geofence has the id.
            /// </summary>
            public Geofence GetById(long id) => _geofences.FirstOrDefault(g => g.Id == id);
        }

        /// <summary>
        /// One generator for all fakes, so Castle can reuse the proxy type it built for an
        /// interface.
        /// </summary>
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// An interface whose named members return the given values and the rest their defaults.
        /// </summary>
        internal static T Fake<T>(params (string Name, object Value)[] members) where T : class
        {
            // The proxy has no implementation behind it, so every member call goes through
            // Answers.
            return (T) Generator.CreateInterfaceProxyWithoutTarget(typeof(T), new Answers(members));
        }

        private class Answers : IInterceptor
        {
            private readonly (string Name, object Value)[] _members;

            public Answers((string Name, object Value)[] members)
            {
                _members = members;
            }

            public void Intercept(IInvocation invocation)
            {
                // A getter is matched by its property name without "get_", and a method by its
                // name alone, so "Get" answers every overload whatever its arguments.
                var name = invocation.Method.Name.StartsWith("get_") ? invocation.Method.Name.Substring(4) : invocation.Method.Name;
                var type = invocation.Method.ReturnType;
                // When no name matches, FirstOrDefault gives the default tuple, whose Name is
                // null; that is how a missing member is told apart.
                var member = _members.FirstOrDefault(m => m.Name == name);
                // Value types get a fresh default, such as false or 0, since null cannot be
                // returned for them; void and reference types get null.
                invocation.ReturnValue = member.Name != null ? member.Value
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
