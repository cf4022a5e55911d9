/*
 * Lets the user create a circular geofence on the map. A left release that was not part of a pan
 * builds a Circle at the release point and immediately runs CreateGeofence, which opens the modal
 * properties dialog. While the dialog is open, Paint keeps drawing the circle, so the map shows
 * its current colour and radius. On OK the dialog's values are copied onto the circle's geofence
 * and the circle is handed to the layer; either way the tool then drops it. Other mouse and key
 * input pans or zooms the map.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Shapes;
using Dalrilin.UI;

namespace Dalrilin.GIS.Tools
{
    /// <summary>
    /// Map tool for a circular zone: a click places a circle of 50 px radius at the cursor and opens
    /// the properties dialog; the zone is added to the layer only when the dialog returns OK. A
    /// left drag pans.
    /// </summary>
    public class CircleTool : MapToolBase
    {
        private readonly IUiAggregateService _uiAggregateService;
        private readonly GeofenceLayer _layer;
        /// <summary>
        /// Non-null only while CreateGeofence runs, which is when Paint has something to draw;
        /// between clicks it stays null.
        /// </summary>
        private Circle _circle;
        /// <summary>
        /// True once the left button has moved the map since the last press; MouseUp then treats
        /// the release as the end of a pan rather than a click.
        /// </summary>
        private bool _draggingMap;
        private Point _lastMouseLocation;

        private static readonly Cursor _cursorDefault = Cursors.Cross;

        public override Cursor CursorDefault => _cursorDefault;

        public CircleTool(IUiAggregateService uiAggregateService, GeofenceLayer layer)
        {
            _uiAggregateService = uiAggregateService;
            _layer = layer;
        }

        public override void MouseDown(MouseEventArgs e)
        {
            // Each press starts as a possible click; only a left-button move afterwards turns it
            // into a pan.
            _draggingMap = false;
            _lastMouseLocation = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _draggingMap = true;
                _map.Control.Cursor = CursorDrag;
                // Dragging from x=100 to x=110 passes 100-110 = -10; the last location is updated
                // after every move, so each delta covers only the latest step.
                _map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
            }
            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            _map.Control.Cursor = CursorDefault;
            // A right or middle release, or the end of a drag, only clears the pan flag, and no
            // circle is made.
            if (e.Button != MouseButtons.Left || _draggingMap)
            {
                _draggingMap = false;
                return;
            }

            _circle = new Circle(_map, CursorDefault, e.Location);
            CreateGeofence();
            _map.Refresh();
        }

        public override void DoubleClick(EventArgs e)
        { }

        public override void MouseWheel(MouseEventArgs e)
        {
            // Wheel turns with a button held are ignored, and a zero delta neither zooms in nor
            // out.
            if (e.Button != MouseButtons.None) return;
            if (e.Delta > 0)
                _map.ZoomIn(e.Location);
            else if (e.Delta < 0)
                _map.ZoomOut(e.Location);
        }

        public override void MouseHWheel(MouseEventArgs e)
        { }

        public override void KeyDown(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Left:
                    _map.ShiftScreen(-OffsetValue, 0);
                    break;
                case Keys.Right:
                    _map.ShiftScreen(OffsetValue, 0);
                    break;
                case Keys.Up:
                    _map.ShiftScreen(0, -OffsetValue);
                    break;
                case Keys.Down:
                    _map.ShiftScreen(0, OffsetValue);
                    break;
                case Keys.Subtract:
                    _map.ZoomOut();
                    break;
                case Keys.Add:
                    _map.ZoomIn();
                    break;
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            _circle?.DrawGeometry(e.Graphics);
        }

        public override void Exit()
        {
            // After the tool is switched, no circle is left for Paint to draw.
            _circle = null;
        }

        /// <summary>
        /// The circle is drawn by Paint while the dialog is open, so colour and radius changes are
        /// previewed on the map. After the dialog it is cleared whether accepted or not.
        /// </summary>
        private void CreateGeofence()
        {
            var geofence = _circle.Geofence;
            var userSettingsRepository = _uiAggregateService.EquipmentMarkerAggregateService.UserSettings;
            var geofenceGroups = _uiAggregateService.GeofenceUnitOfWork.GeofenceGroupRepository.GetAll().ToList();
            using (var formProperties = new FormGeofenceProperties(userSettingsRepository, geofenceGroups))
            {
                // The description is prefilled from reverse geocoding of the circle's geometry,
                // and the user can edit it before pressing OK.
                formProperties.ZoneDescription = _uiAggregateService.Geocoder.DefaultReverseGeocoding(geofence.Geometry);
                formProperties.ZoneColor = ShapeBase.DefaultColor;
                // The form and the geofence start with the same colour, so the preview matches the
                // dialog until the user changes it.
                geofence.Color = ShapeBase.DefaultColor;
                formProperties.ZoneColorChanged += (sender, args) =>
                {
                    // Colour changes go to the geofence at once and the map is refreshed, giving a
                    // live preview behind the modal dialog; once the form is disposed the handler
                    // does nothing.
                    if (formProperties.IsDisposed)
                        return;
                    geofence.Color = formProperties.ZoneColor;
                    _map.Refresh();
                };

                formProperties.WideName = "Радиус, м:";
                formProperties.Wide = geofence.Wide;
                formProperties.WideVisible = true;
                formProperties.WideChanged += (sender, args) =>
                {
                    // An empty radius field leaves the last valid radius on the preview instead of
                    // clearing it.
                    if (formProperties.IsDisposed || !formProperties.Wide.HasValue)
                        return;
                    geofence.Wide = formProperties.Wide;
                    _map.Refresh();
                };

                if (formProperties.ShowDialog() == DialogResult.OK)
                {
                    // On OK the name, description, colour, radius and group (as ParentId) are
                    // copied from the dialog; only then is the circle added to the layer.
                    geofence.Name = formProperties.ZoneName;
                    geofence.Description = formProperties.ZoneDescription;
                    geofence.Color = formProperties.ZoneColor;
                    geofence.Wide = formProperties.Wide;
                    geofence.ParentId = formProperties.GroupId;
                    _layer.Add(_circle);
                }
            }

            // Whether or not the dialog was accepted, the circle is released here, so the next
            // click starts a new one.
            _circle = null;
        }
    }
}
