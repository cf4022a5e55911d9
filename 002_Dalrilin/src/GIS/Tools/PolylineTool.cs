/*
 * Lets the user draw a polyline on the map and save it as a linear geofence with a name, colour,
 * width and group. MouseDown, MouseMove and MouseUp share _draggingMap and _lastMouseLocation to
 * tell a click that starts or edits the line from a drag that pans the map. A right click or Enter
 * finishes the line through CreateGeofence. CreateGeofence checks the geometry, gathers properties
 * in a dialog and adds the line to the editable layer on OK. Escape or Exit drop it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dalrilin.Properties;
using Dalrilin.GIS.Shapes;
using System.Linq;
using Dalrilin.UI.Administration;
using Dalrilin.GIS.Layers;
using Dalrilin.UI;

namespace Dalrilin.GIS.Tools
{
    public class PolylineTool : MapToolBase
    {
        /// <summary>
        /// Supplies the user settings, the geofence groups and the geocoder that the properties
        /// dialog needs.
        /// </summary>
        private readonly IUiAggregateService _uiAggregateService;

        /// <summary>
        /// Gets the polyline only when the properties dialog is confirmed.
        /// </summary>
        private readonly EditableLayer _layer;
        private Polyline _polyline;

        /// <summary>
        /// Has three states. Null means the polyline took the press, so a left drag goes to the
        /// shape instead of panning. False means the shape ignored the press. True means that press
        /// has panned the map, which stops MouseUp from starting a line.
        /// </summary>
        private bool? _draggingMap;
        private Point _lastMouseLocation;

        /// <summary>
        /// Loaded once from an embedded cursor resource and shared by every instance; each new
        /// Polyline is also given it.
        /// </summary>
        private static Cursor _cursorDefault = new Cursor(
            new MemoryStream(Resources.CursorCreatePolyline));

        public override Cursor CursorDefault => _cursorDefault;

        public PolylineTool(IUiAggregateService uiAggregateService, EditableLayer layer)
        {
            _uiAggregateService = uiAggregateService;
            _layer = layer;
        }

        public override void MouseDown(MouseEventArgs e)
        {
            if (_polyline != null)
            {
                if (_polyline.MouseDown(e))
                    _draggingMap = null;
                else
                {
                    _draggingMap = false;
                    // A right click that the shape does not take finishes the line.
                    if (e.Button == MouseButtons.Right)
                    {
                        CreateGeofence();
                        _map.Refresh();
                    }
                }
            }
            else
                _draggingMap = false;

            _lastMouseLocation = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            // Panning happens only when the press was not taken by the polyline.
            if (e.Button == MouseButtons.Left && _draggingMap != null)
            {
                _draggingMap = true;
                _map.Control.Cursor = CursorDrag;
                _map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
            }
            else if (_polyline != null)
            {
                // Any other move, with or without a button held, goes to the shape.
                _polyline.MouseMove(e);
                _map.Refresh();
            }

            _lastMouseLocation = e.Location;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // False or null with a line lets the shape finish a click or vertex drag. False
                // with no line starts one at the press position, and that new line does not get
                // this release. True, after panning, matches no case.
                switch (_draggingMap)
                {
                    case false when _polyline != null:
                    case null when _polyline != null:
                        _polyline.MouseUp(e);
                        _map.Refresh();
                        break;
                    case null:
                        break;
                    case false:
                        if (_polyline == null)
                            _polyline = new Polyline(_map, CursorDefault, _lastMouseLocation);
                        break;
                }

                // Only left releases reset the flag, and panning is never left set for the next
                // press.
                _draggingMap = false;
            }

            _map.Control.Cursor = CursorDefault;
        }

        public override void DoubleClick(EventArgs e)
        { }

        public override void MouseWheel(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.None) return;
            if (e.Delta > 0)
            {
                _map.ZoomIn(e.Location);
            }
            else if (e.Delta < 0)
            {
                _map.ZoomOut(e.Location);
            }
        }

        public override void MouseHWheel(MouseEventArgs e)
        { }

        public override void KeyDown(KeyEventArgs e)
        {
            // Arrow keys pan by 60 screen units and the keypad plus and minus keys zoom around the
            // view.
            switch (e.KeyData)
            {
                case Keys.Left:
                    _map.ShiftScreen(-60, 0);
                    break;
                case Keys.Right:
                    _map.ShiftScreen(60, 0);
                    break;
                case Keys.Up:
                    _map.ShiftScreen(0, -60);
                    break;
                case Keys.Down:
                    _map.ShiftScreen(0, 60);
                    break;
                case Keys.Subtract:
                    _map.ZoomOut();
                    break;
                case Keys.Add:
                    _map.ZoomIn();
                    break;
                case Keys.Escape:
                    if (_polyline != null)
                    {
                        _polyline = null;
                        _map.Refresh();
                    }
                    break;
                case Keys.Enter:
                    // Enter finishes the line, the same as an unhandled right click.
                    if (_polyline != null)
                    {
                        CreateGeofence();
                        _map.Refresh();
                    }
                    break;
            }
        }

        public override void Exit()
        {
            // Leaving the tool drops any line that was not saved.
            _polyline = null;
        }

        public override void Paint(PaintEventArgs e)
        {
            _polyline?.DrawGeometry(e.Graphics);
        }

        /// <summary>
        /// Needs a non-null _polyline, and both callers check for one. A line that End rejects is
        /// dropped with a warning. An accepted line opens the properties dialog, filled in with an
        /// address from the geocoder and the default colour. In every case _polyline is cleared
        /// afterwards, so a cancelled dialog also discards the line and the next left click starts
        /// a new one.
        /// </summary>
        private void CreateGeofence()
        {
            if (_polyline.End())
            {
                var geofence = _polyline.Geofence;
                var userSettingsRepository = _uiAggregateService.EquipmentMarkerAggregateService.UserSettings;
                var geofenceGroups = _uiAggregateService.GeofenceUnitOfWork.GeofenceGroupRepository.GetAll().ToList();
                using (var formProperties = new FormGeofenceProperties(userSettingsRepository, geofenceGroups))
                {
                    formProperties.ZoneDescription = _polyline.GetPolylineAddress(_uiAggregateService.Geocoder);
                    formProperties.ZoneColor = ShapeBase.DefaultColor;
                    // Colour edits go onto the geofence at once and the map is refreshed, so the
                    // line previews while the modal dialog is open.
                    formProperties.ZoneColorChanged += (sender, args) =>
                    {
                        if (formProperties == null || formProperties.IsDisposed)
                            return;
                        geofence.Color = formProperties.ZoneColor;
                        _map.Refresh();
                    };

                    formProperties.WideName = "Ширина, м:";
                    formProperties.Wide = geofence.Wide;
                    formProperties.WideVisible = true;
                    // Width edits preview the same way; an empty width is skipped here.
                    formProperties.WideChanged += (sender, args) =>
                    {
                        if (formProperties == null || formProperties.IsDisposed || !formProperties.Wide.HasValue)
                            return;
                        geofence.Wide = formProperties.Wide;
                        _map.Refresh();
                    };

                    // The dialog values are written onto the geofence, and then the polyline that
                    // carries it joins the layer.
                    if (formProperties.ShowDialog() == DialogResult.OK)
                    {
                        geofence.Name = formProperties.ZoneName;
                        geofence.Description = formProperties.ZoneDescription;
                        geofence.Color = formProperties.ZoneColor;
                        geofence.Wide = formProperties.Wide;
                        geofence.ParentId = formProperties.GroupId;
                        _layer.Add(_polyline);
                    }
                }

                _polyline = null;
                return;
            }

            _polyline = null;
            // Shown after End rejects the geometry, once the line has been dropped.
            MessageBox.Show(@"Геометрия линейной геозоны не корректна",
                @"Создание линейной геозоны",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }
    }
}
