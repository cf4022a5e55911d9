/*
 * Lets the user draw a polygonal geofence. A left click that is not a pan creates a Polygon on the
 * first click and passes later clicks to it as vertices. Mouse moves without the left button go to
 * the polygon so it can follow the cursor. A right click or Enter calls CreateGeofence, which asks
 * the polygon to End and rejects it with a warning if that fails. Otherwise it opens the
 * properties dialog while Paint keeps drawing the polygon. The polygon is added to the layer only
 * on OK, and it is cleared afterwards either way.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Shapes;
using Dalrilin.UI;
using Point = System.Drawing.Point;

namespace Dalrilin.GIS.Tools
{
    /// <summary>
    /// Map tool for a polygonal zone: left clicks place vertices, a right click or Enter finishes
    /// and opens the properties dialog, Escape discards the polygon. The zone is added to the layer
    /// only when the dialog returns OK. A left drag pans.
    /// </summary>
    public class PolygonTool : MapToolBase
    {
        private readonly IUiAggregateService _uiAggregateService;
        private readonly GeofenceLayer _layer;
        /// <summary>
        /// Null while no polygon is in progress; Escape, Exit and CreateGeofence set it back to
        /// null.
        /// </summary>
        private Polygon _polygon;
        /// <summary>
        /// Set by a left-button move since the last press; MouseUp then skips adding a vertex.
        /// </summary>
        private bool _draggingMap;
        private Point _lastMouseLocation;

        private static readonly Cursor _cursorDefault = Cursors.Cross;

        public override Cursor CursorDefault => _cursorDefault;

        public PolygonTool(IUiAggregateService uiAggregateService, GeofenceLayer layer)
        {
            _uiAggregateService = uiAggregateService;
            _layer = layer;
        }

        public override void MouseDown(MouseEventArgs e)
        {
            // Each press starts as a possible click, so an earlier pan does not block the next
            // vertex.
            _draggingMap = false;
            // A right click finishes the polygon on the press, not on the release; with no polygon
            // it does nothing.
            if (e.Button == MouseButtons.Right && _polygon != null)
            {
                CreateGeofence();
                _map.Refresh();
            }
            _lastMouseLocation = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _draggingMap = true;
                _map.Control.Cursor = CursorDrag;
                _map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
            }
            else if (_polygon != null)
            {
                // Moves without the left button are forwarded to the polygon, and the map is
                // repainted so the outline tracks the cursor.
                _polygon.MouseMove(e);
                _map.Refresh();
            }
            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            _map.Control.Cursor = CursorDefault;
            // Releases of other buttons only restore the cursor, because the right button already
            // acted in MouseDown.
            if (e.Button != MouseButtons.Left)
                return;
            // A click that was not a pan starts the polygon or adds a vertex to it.
            if (!_draggingMap)
            {
                if (_polygon == null)
                    _polygon = new Polygon(_map, CursorDefault, e.Location);
                else
                    _polygon.MouseUp(e);
                _map.Refresh();
            }
            // Cleared after every left release, so the next click is treated as a vertex again.
            _draggingMap = false;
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
                case Keys.Escape:
                    if (_polygon != null)
                    {
                        // Escape discards the unfinished polygon without a dialog; with no polygon
                        // it does nothing.
                        _polygon = null;
                        _map.Refresh();
                    }
                    break;
                case Keys.Enter:
                    if (_polygon != null)
                    {
                        // Enter finishes the polygon the same way a right click does.
                        CreateGeofence();
                        _map.Refresh();
                    }
                    break;
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            // This also runs while the modal dialog is open, so colour changes show on the pending
            // polygon.
            _polygon?.DrawGeometry(e.Graphics);
        }

        public override void Exit()
        {
            _polygon = null;
        }

        /// <summary>
        /// A failed End discards the polygon and shows a warning. After the dialog the polygon is
        /// cleared whether the user accepted or cancelled.
        /// </summary>
        private void CreateGeofence()
        {
            if (!_polygon.End())
            {
                _polygon = null;
                MessageBox.Show(@"Геометрия полигональной геозоны не корректна",
                    @"Создание полигональной геозоны",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            var geofence = _polygon.Geofence;
            var userSettingsRepository = _uiAggregateService.EquipmentMarkerAggregateService.UserSettings;
            var geofenceGroups = _uiAggregateService.GeofenceUnitOfWork.GeofenceGroupRepository.GetAll().ToList();
            using (var formProperties = new FormGeofenceProperties(userSettingsRepository, geofenceGroups))
            {
                // The description is prefilled from reverse geocoding of the polygon's geometry.
                formProperties.ZoneDescription = _uiAggregateService.Geocoder.DefaultReverseGeocoding(geofence.Geometry);
                formProperties.ZoneColor = ShapeBase.DefaultColor;
                // The form and the geofence start with the same colour, so the preview and the
                // dialog agree.
                geofence.Color = ShapeBase.DefaultColor;
                formProperties.ZoneColorChanged += (sender, args) =>
                {
                    // Colour edits are applied and repainted at once as a live preview; once the
                    // form is disposed the handler does nothing.
                    if (formProperties.IsDisposed)
                        return;
                    geofence.Color = formProperties.ZoneColor;
                    _map.Refresh();
                };
                // The radius field is hidden, and unlike the circle tool no Wide value is set on
                // this geofence.
                formProperties.WideVisible = false;

                if (formProperties.ShowDialog() == DialogResult.OK)
                {
                    // On OK the name, description, colour and group (as ParentId) are copied onto
                    // the geofence before the polygon is added to the layer.
                    geofence.Name = formProperties.ZoneName;
                    geofence.Description = formProperties.ZoneDescription;
                    geofence.Color = formProperties.ZoneColor;
                    geofence.ParentId = formProperties.GroupId;
                    _layer.Add(_polygon);
                }
            }

            _polygon = null;
        }
    }
}
