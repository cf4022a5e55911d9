/*
 * Lets the user pick, inspect, edit and delete geofence shapes on the map, and pan or zoom it.
 * MouseDown hit-tests the shapes of each enabled layer in a fixed order: circles, then lines, then
 * polygons, with selected shapes before unselected ones. A click that hits no shape with the left
 * button starts a map drag. MouseMove and MouseUp then either pan the map or pass the events on to
 * the shapes. The _draggingMap flag and _lastMouseLocation carry that state between the mouse
 * events.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.GIS.Shapes;
using Dalrilin.UI;
using Dalrilin.UI.Administration;

namespace Dalrilin.GIS.Tools {
	public class SelectTool:MapToolBase {
		private readonly IUiAggregateService _uiAggregateService;
		private readonly List<Layers.EditableLayer> _layers;
		private bool _draggingMap;
		private static Cursor _cursorDefault = Cursors.Default;
		private Point _lastMouseLocation;

		public override Cursor CursorDefault { get { return _cursorDefault; } }

		public SelectTool(IUiAggregateService uiAggregateService, List<Layers.EditableLayer> layers) {
			_uiAggregateService = uiAggregateService;
			_layers = layers;
		}

		/// <summary>
		/// The hit flag is not reset between layers, so once a shape in one layer is hit, shapes in
		/// later layers are not selected and their selected shapes are deactivated.
		/// </summary>
		public override void MouseDown(MouseEventArgs e) {
			bool isSelectIntersect = false;
			foreach (var layer in _layers.Where(l=>l.Enabled)) {
				foreach (var shape in layer.Where(s=>s.DataState != ShapeDataStates.Deleted && s.Geofence.Type == GeofenceType.Circle && s.VisualState == ShapeVisualStates.Selected)) {
					// Selected shapes after the first hit are deactivated before their own
					// MouseDown runs, which moves the selection to the shape that was hit.
					if (isSelectIntersect)
						shape.SetInactive();
					if (shape.MouseDown(e))
						isSelectIntersect = true;
				}
				// Any stops at the first unselected circle whose MouseDown returns true, so at
				// most one unselected circle reacts per layer.
				if(!isSelectIntersect && layer.Where(s=>s.DataState != ShapeDataStates.Deleted && s.Geofence.Type == GeofenceType.Circle && s.VisualState != ShapeVisualStates.Selected).Any(shape=>shape.MouseDown(e)))
					isSelectIntersect = true;
				foreach (var shape in layer.Where(s=>s.DataState != ShapeDataStates.Deleted && s.Geofence.Type == GeofenceType.Line && s.VisualState == ShapeVisualStates.Selected)) {
					if (isSelectIntersect)
						shape.SetInactive();
					if (shape.MouseDown(e))
						isSelectIntersect = true;
				}
				if (!isSelectIntersect && layer.Where(s=>s.DataState != ShapeDataStates.Deleted && s.Geofence.Type == GeofenceType.Line && s.VisualState != ShapeVisualStates.Selected).Any(shape=>shape.MouseDown(e)))
					isSelectIntersect = true;
				foreach (var shape in layer.Where(s=>s.DataState != ShapeDataStates.Deleted && s.Geofence.Type == GeofenceType.Polygon && s.VisualState == ShapeVisualStates.Selected)) {
					if (isSelectIntersect)
						shape.SetInactive();
					if (shape.MouseDown(e))
						isSelectIntersect = true;
				}
				// Unselected polygons are found with HitTest instead of MouseDown, so only the
				// chosen polygon gets the event.
				if (!isSelectIntersect) {
					// The polygon with the lowest CalculateArea result over its exterior ring
					// wins, so clicking where polygons overlap picks the one ranked first, not the
					// first in layer order.
					var selectedShape = layer.Where(s => s.DataState != ShapeDataStates.Deleted && s.Geofence.Type == GeofenceType.Polygon && s.VisualState != ShapeVisualStates.Selected && s.HitTest(e)).OrderBy(s => CalculateArea(((NetTopologySuite.Geometries.Polygon)s.Geofence.Geometry).ExteriorRing)).ToArray().FirstOrDefault();
					if (selectedShape != null) {
						selectedShape.MouseDown(e);
						isSelectIntersect = true;
					}
				}
			}
			// A right click on empty map does not start a drag, but it still refreshes.
			if (e.Button == MouseButtons.Left && !isSelectIntersect) {
				_draggingMap = true;
				_map.Control.Cursor = CursorDrag;
			}
		    _map.Refresh();
		}

		/// <summary>
		/// The drag delta comes from the last recorded move, because MouseDown does not store the
		/// press location. For example, from (100,100) to (110,95) the call is ShiftScreen(-10, 5).
		/// </summary>
		public override void MouseMove(System.Windows.Forms.MouseEventArgs e) {
			if (_draggingMap) {
				_map.ShiftScreen(_lastMouseLocation.X - e.X, _lastMouseLocation.Y - e.Y);
			} else {
				foreach (var shape in _layers.Where(l=>l.Enabled).SelectMany(l => l))
					shape.MouseMove(e);
			    _map.Refresh();
			}
			// Updated on every move, dragging or not, so the next delta starts from here.
			_lastMouseLocation = e.Location;
		}

		public override void MouseUp(MouseEventArgs e) {
			if (_draggingMap) {
				_draggingMap = false;
				_map.Control.Cursor = CursorDefault;
			} else {
				foreach (var shape in _layers.Where(l=>l.Enabled).SelectMany(l => l))
					shape.MouseUp(e);
			    _map.Refresh();
			}
		}

		/// <summary>
		/// Opens one properties dialog per shape that is not inactive in the enabled layers, one
		/// after another.
		/// </summary>
		public override void DoubleClick(System.EventArgs e) {
			foreach (var layer in _layers.Where(l=>l.Enabled)) {
				foreach (var shape in layer.Where(s=>s.VisualState != ShapeVisualStates.Inactive)) {
					var geofence = shape.Geofence;
					var userSettingsRepository = _uiAggregateService.EquipmentMarkerAggregateService.UserSettings;
					var groups = _uiAggregateService.GeofenceUnitOfWork.GeofenceGroupRepository.GetAll().ToList();

					// Color and width are saved because the change handlers below write into the
					// geofence live, as a preview.
					System.Drawing.Color? zoneColorSave = geofence.Color;
					int? zoneWideSave = geofence.Wide;

					using (var form = new FormGeofenceProperties(userSettingsRepository, groups)) {
						form.ZoneName = geofence.Name;
						form.ZoneDescription = geofence.Description;
						form.ZoneColor = zoneColorSave;
						// The handlers capture the form and ignore events once it has been
						// disposed.
						form.ZoneColorChanged += (sender, args) => { if (form != null && !form.IsDisposed) { geofence.Color = form.ZoneColor; _map.Refresh(); } };
						switch (geofence.Type) {
							case GeofenceType.Circle:
							case GeofenceType.Line:
								form.WideName = geofence.Type == GeofenceType.Circle ? "Радиус, м:" : "Ширина, м:";
								form.Wide = geofence.Wide;
								form.WideChanged += (sender, args) => { if (form != null && !form.IsDisposed) { if (form.Wide != null) { geofence.Wide = form.Wide; _map.Refresh(); } } };
								form.WideVisible = true;
								break;
							default:
								form.WideVisible = false;
								break;
						}
						form.GroupId = geofence.ParentId;
						form.SetArea(geofence.Area);
						form.SetPerimeter(geofence.Perimeter);
						// On OK the edited values are kept, and only an Unchanged shape is marked
						// Modified, so other data states are left as they are. On Cancel the
						// previewed color and width are rolled back.
						if (form.ShowDialog() == DialogResult.OK) {
							geofence.Name = form.ZoneName;
							geofence.Description = form.ZoneDescription;
							geofence.Color = form.ZoneColor;
							geofence.Wide = form.Wide;
							geofence.ParentId = form.GroupId;
							if(shape.DataState == ShapeDataStates.Unchanged)
								shape.DataState = ShapeDataStates.Modified;
						} else {
							geofence.Color = zoneColorSave;
							geofence.Wide = zoneWideSave;
						}
						_map.Refresh();
					}
				}
			}
		}

		public override void MouseWheel(MouseEventArgs e) {
			// Wheel events that arrive while a button is held are ignored. A zero delta does
			// nothing.
			if (e.Button != MouseButtons.None)
				return;
			if (e.Delta > 0)
				_map.ZoomIn(e.Location);
			else if (e.Delta < 0)
				_map.ZoomOut(e.Location);
		}

	    public override void MouseHWheel(MouseEventArgs e) {
	    }

		public override void KeyDown(KeyEventArgs e) {
			// Arrow keys shift the view by 60 pixels per press.
			switch (e.KeyData) {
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
				case Keys.Delete:
					foreach (var layer in _layers.Where(l=>l.Enabled)) {
						// Each selected shape gets its own confirmation, with Cancel as the
						// default button.
						foreach (var shape in layer.Where(s=>s.VisualState == ShapeVisualStates.Selected)) {
							if (System.Windows.Forms.MessageBox.Show("Вы действительно хотите удалить геозону \"" + shape.Geofence.Name + "\"?",
								"Удалить геозону",
								MessageBoxButtons.OKCancel,
								MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.OK) {
								shape.Delete();
							}
						}
					}
					_map.Control.Cursor = CursorDefault;
					_map.Refresh();
					break;
			}
		}

	    public override void Paint(PaintEventArgs e) {
		}

		public override void Exit() {
			// Shapes in disabled layers are deactivated too.
			foreach (var shape in _layers.SelectMany(layer=>layer)) {
				shape.SetInactive();
			}
		}
	}
}
