/*
 * Checks the OSM map control that a MapControlManager hands out, sized 800 by 600 and placed with
 * SetNewArea. The checks cover round trips between geographic and screen coordinates, the metre
 * width of a new area, zooming about a cursor, and off-screen rendering of enabled layers only.
 * The file also checks the search box width on a tool strip, icon rotation by course, and property
 * reading across mixed sensor types. Ruler measures metres through DistanceTool's Length. Marker
 * is a test layer that paints a square at its point and records the region it was asked to load.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.GIS;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.OSM.Controls;
using Dalrilin.GIS.Tools;
using Dalrilin.Sensors;
using Xunit;
using Envelope = NetTopologySuite.Geometries.Envelope;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The OSM plug-in's map control as a map window gets it: through MapControlManager.
    /// </summary>
    public class MapTests
    {
        /// <summary>
        /// The scale is the metre width across the control: at 1000 the 800-pixel row spans about
        /// 1000 m (see the width test), so roughly 1.25 m per pixel.
        /// </summary>
        private static IMapControl NewMap(IPoint centre, int scale = 2000) => NewManager(centre, scale).ActiveMapControl;

        private static MapControlManager NewManager(IPoint centre, int scale)
        {
            var manager = new MapControlManager { Size = new Size(800, 600) };
            manager.MapType = MapTypes.OSM;
            // The area is set after MapType is chosen, on the control ActiveMapControl returns for
            // that type.
            manager.ActiveMapControl.SetNewArea(centre, scale);
            return manager;
        }

        /// <summary>
        /// Each case gives a map centre, then a probe point; the second probe lies well outside the
        /// 800x600 view, and the others cover the southern and western hemispheres and a high
        /// latitude.
        /// </summary>
        [Theory]
        [InlineData(37.62, 55.75, 37.60, 55.76)]
        [InlineData(37.62, 55.75, 37.75, 55.70)]   // off the screen
        [InlineData(-70.6, -33.4, -70.61, -33.39)]
        [InlineData(25.0, 70.0, 25.02, 70.01)]
        public void ScreenToGeoUndoesGeoToScreen(double x, double y, double px, double py)
        {
            var map = NewMap(new IPoint(x, y));
            var p = new IPoint(px, py);
            // Screen points are whole pixels, so the round trip can only land within a pixel of
            // the probe: the same screen point, and at most 1.5 pixels' worth of metres away (3.75
            // m if MetrePerDot is 2.5).
            var back = map.ScreenToGeo(map.GeoToScreen(p));
            Assert.Equal(map.GeoToScreen(p), map.GeoToScreen(back));
            Assert.InRange(Ruler.Measure(p, back), 0, 1.5 * map.MetrePerDot);
        }

        [Theory]
        [InlineData(37.62, 55.75)]
        [InlineData(10.0, 0.0)]
        public void NewAreaIsAsWideAsAskedAndCentredOnThePoint(double x, double y)
        {
            var p = new IPoint(x, y);
            var map = NewMap(p, 1000);

            // Distance is measured along the middle row from the left edge to the right edge, so
            // it is the map's full width at its centre line.
            var width = map.Control.Width;
            var middle = map.Control.Height / 2;
            var across = Ruler.Measure(map.ScreenToGeo(new Point(0, middle)), map.ScreenToGeo(new Point(width, middle)));
            // A 1% band around the requested 1000 m.
            Assert.InRange(across, 990, 1010);
            Assert.InRange(map.MapScale, 990, 1010);
            Assert.InRange(Ruler.Measure(p, map.ScreenToGeo(new Point(width / 2, middle))), 0, 2);
            Assert.True(map.Envelope.Contains(p.Coordinate));
        }

        [Fact]
        public void ZoomingAboutAPointKeepsItUnderTheCursor()
        {
            // The cursor (130, 470) is far from the centre (400, 300), so a zoom about the centre
            // would move the point under it by hundreds of pixels.
            var map = NewMap(new IPoint(37.62, 55.75), 4000);
            var cursor = new Point(130, 470);
            var under = map.ScreenToGeo(cursor);

            map.ZoomIn(cursor);
            var zoomedIn = map.GeoToScreen(under);
            var scaleIn = map.MapScale;
            map.ZoomOut(cursor);

            // ZoomIn halves the scale from 4000 to about 2000, and ZoomOut doubles it back; the
            // pixel checks use the sum of the x and y offsets, at most 2.
            Assert.InRange(scaleIn, 1990, 2010);
            Assert.InRange(Math.Abs(zoomedIn.X - cursor.X) + Math.Abs(zoomedIn.Y - cursor.Y), 0, 2);
            var zoomedOut = map.GeoToScreen(under);
            Assert.InRange(Math.Abs(zoomedOut.X - cursor.X) + Math.Abs(zoomedOut.Y - cursor.Y), 0, 2);
            Assert.InRange(map.MapScale, 3990, 4010);
        }

        [Fact]
        public void BitmapOfAnUnshownMapDrawsTheEnabledLayersOnly()
        {
            var manager = NewManager(new IPoint(37.62, 55.75), 2000);
            var map = manager.ActiveMapControl;
            // Both markers are about 0.005° from the centre, roughly 300 m east or west at this
            // latitude, well inside the 1000 m half-width of a 2000 m view.
            var shown = new Marker(new IPoint(37.615, 55.752), Color.Red, true);
            var hidden = new Marker(new IPoint(37.625, 55.748), Color.Blue, false);
            manager.AddLayer(shown);
            manager.AddLayer(hidden);

            // GetBitmap renders the map while it is not on screen, at the control's size.
            using (var bitmap = (Bitmap)map.GetBitmap())
            {
                Assert.Equal(map.Control.Size, bitmap.Size);
                // The marker's centre pixel lies inside its 7x7 square, so the enabled layer must
                // have painted it red; the disabled marker's centre must not be blue.
                var at = map.GeoToScreen(shown.Position);
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(at.X, at.Y).ToArgb());
                at = map.GeoToScreen(hidden.Position);
                Assert.NotEqual(Color.Blue.ToArgb(), bitmap.GetPixel(at.X, at.Y).ToArgb());
            }
            // Only the enabled layer got a load request, with a region holding its point; the
            // disabled one was never asked, so its Loaded is still null.
            Assert.True(shown.Loaded.Contains(shown.Position.Coordinate));
            Assert.Null(hidden.Loaded);
        }

        [Fact]
        public void SearchBoxOnTheToolStripKeepsItsWidth()
        {
            // Mono lays hosted text boxes out at their preferred width, which was 0.
            var box = new SearchToolStripTextBox { AutoSize = false, Width = 200 };
            using (var strip = new ToolStrip())
            {
                strip.Items.Add(box);
                strip.PerformLayout();
                // With AutoSize off, the preferred width must stay the 200 set above after the
                // strip lays out.
                Assert.Equal(200, box.GetPreferredSize(Size.Empty).Width);
            }
        }

        /// <summary>A moving vehicle's marker icon is turned to its course (the map drew no vehicles when one moved): the arrow up at 0° points right at 90°.</summary>
        [Fact]
        public void MovingMarkerIconIsTurnedByItsCourse()
        {
            // The icon documents carry no transform attribute, so Svg 3 left Transforms null.
            var up = new IconRepository().Get(new IconMetadata("arrow-vehicle", 32) { Color = Color.Blue });
            var right = new IconRepository().Get(new IconMetadata("arrow-vehicle", 32) { Angle = 90, Color = Color.Blue });
            // On a 32-pixel icon, (16, 5) is just below the top centre and (26, 16) right of the
            // middle; alpha above 128 counts as drawn, so the unturned arrow covers the top and
            // the 90° one covers the right.
            Assert.Equal((true, false), (up.GetPixel(16, 5).A > 128, up.GetPixel(26, 16).A > 128));
            Assert.Equal((false, true), (right.GetPixel(16, 5).A > 128, right.GetPixel(26, 16).A > 128));
        }

        [Fact]
        public void SensorGridReadsEverySubtypeOfTheList()
        {
            // Mono described the items by the first one's type, so the fuel sensor's TextState getter
            // was called on the analog sensor after it.
            var sensors = new[] { (SensorBase) new FuelVolumeSensor { Name = "Бак" }, new AnalogSensor { Name = "Давление" } }.ToSortableBindingList();
            // The list is typed by SensorBase, so the descriptor comes from the base type and must
            // read each subtype's own TextState.
            var state = ListBindingHelper.GetListItemProperties(sensors)["TextState"];
            Assert.All(sensors, s => Assert.Equal(s.TextState, state.GetValue(s)));
        }

        /// <summary>A layer drawing one square where the map puts its point.</summary>
        private sealed class Marker : LayerBase
        {
            private readonly Color _color;
            public readonly IPoint Position;
            public Envelope Loaded;

            /// <summary>
            /// The layer is named after the colour, and the flag sets whether it is enabled.
            /// </summary>
            public Marker(IPoint position, Color color, bool enabled) : base(color.Name, enabled)
            {
                Position = position;
                _color = color;
            }

            /// <summary>
            /// Keeps the last region asked for; it stays null while the layer is never loaded.
            /// </summary>
            public override void LoadIntersectingLayerData(Envelope region) => Loaded = region;

            public override void Render(Graphics g)
            {
                // Fills from p-3 to p+3 in both directions, 7 pixels centred on the point.
                var p = _map.GeoToScreen(Position);
                using (var brush = new SolidBrush(_color))
                    g.FillRectangle(brush, p.X - 3, p.Y - 3, 7, 7);
            }
        }

        private class Ruler : DistanceTool
        {
            /// <summary>
            /// Gives the tests the tool's Length between two points, in metres.
            /// </summary>
            public static double Measure(IPoint a, IPoint b) => Length(a, b);
        }
    }
}
