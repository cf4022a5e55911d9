/*
 * Adds track-point tooltips to map panning. While no mouse button is held, MouseMove finds the
 * first tail point within 15 pixels of the cursor among the track layers. It shows a tooltip with
 * the point's time, speed and equipment label in the track's color, and stores the point in
 * _nearestPoint. Paint reads that field to draw a red marker over the point. Exit removes the
 * tooltips.
 */
using System;
using System.Windows.Forms;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Shapes;
using Dalrilin.UI;
using Dalrilin.UI.Administration;

namespace Dalrilin.GIS.Tools {
	public class TracksPanTool:PanTool {
		private readonly System.Collections.Generic.IList<Layers.Track.TrackLayer> _trackLayers;
		private readonly System.Windows.Forms.ToolTip _tTip;
		private Layers.Track.Markers.TrackPoint _nearestPoint;
		private const int Radius = 5;

		public TracksPanTool(IUiAggregateService uiAggregateService, EditableLayer editableLayer, System.Collections.Generic.IList<Layers.Track.TrackLayer> trackLayers):base(uiAggregateService, editableLayer) {
			_trackLayers = trackLayers;
			_tTip = new ToolTip();
			_tTip.OwnerDraw = true;
			_tTip.Draw += _tTip_Draw;
		}

	    /// <summary>
	    /// Panning from the base tool always runs first, and hover lookup happens only with no
	    /// button pressed.
	    /// </summary>
	    public override void MouseMove(MouseEventArgs e) {
	        base.MouseMove(e);
		    if (e.Button != MouseButtons.None)
		        return;
		    Layers.Track.Markers.TrackPoint nearestPoint = null;
		    Layers.Track.TrackLayer nearestTrackLayer = null;
		    foreach (var trackLayer in _trackLayers) {
		        foreach (var shape in trackLayer.TailTrackPoints) {
		            // Takes the first point within 5*3 = 15 pixels, in layer and point order, not
		            // the closest one.
		            if (Length(e.Location, shape.ScreenLocation) <= 5*3) {
		                nearestTrackLayer = trackLayer;
		                nearestPoint = shape;
		                break;
		            }
		        }
		        if (nearestPoint != null)
		            break;
		    }
		    if (nearestPoint == null) {
		        // Hides the tooltip and refreshes only when leaving a point, not on every move
		        // over empty map.
		        if (_nearestPoint != null) {
		            _tTip.Hide(_map.Control);
		            _map.Control.Cursor = CursorDefault;
		            _nearestPoint = null;
		            _map.Refresh();
		        }
		        return;
		    }

		    // Staying on the same point skips redrawing, so the tooltip stays put.
		    if (_nearestPoint != null && _nearestPoint == nearestPoint)
		        return;
		    using (var graphics = System.Drawing.Graphics.FromHwnd(_map.Control.Handle)) {
		        var text = string.Format("{0:MM-dd HH:mm} {1:F0} км/ч {2}", nearestPoint.Time, nearestPoint.Speed, nearestTrackLayer.Equipment.Label);
		        var measure = graphics.MeasureString(text, _map.Control.Font);
		        var x = e.X;
		        // Flips the tooltip to the left of the cursor if the text would cross the map's
		        // right edge. For example, with X=780, a text width of 100 and a map width of 800,
		        // x becomes 680.
		        if (e.X + measure.Width >= _map.Width)
		            x = e.X - (int)measure.Width;
		        var y = e.Y-35;
		        _tTip.BackColor = nearestTrackLayer.TrackColor;
		        _tTip.ForeColor = System.Drawing.Color.White;
		        _tTip.Show(text, _map.Control, x, y);
		        _map.Control.Cursor = Cursors.Hand;
		        _nearestPoint = nearestPoint;
		        _map.Refresh();
		    }
		}

	    public override void Paint(PaintEventArgs e) {
		    if (_nearestPoint == null)
			    return;
            var point = _nearestPoint.ScreenLocation;
            using (var pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1) { LineJoin = System.Drawing.Drawing2D.LineJoin.Round }) {
				// A Radius of 5 gives a 10×10 circle centered on the point, outlined in black.
				e.Graphics.FillEllipse(System.Drawing.Brushes.Red, point.X - Radius, point.Y - Radius, Radius * 2, Radius * 2);
				e.Graphics.DrawArc(pen, point.X - Radius, point.Y - Radius, Radius * 2, Radius * 2, 0, 360);
			}


		}

	    public override void Exit() {
		    _tTip.RemoveAll();
	    }

	    private void _tTip_Draw(System.Object sender, System.Windows.Forms.DrawToolTipEventArgs e) {
		    // Owner drawing makes the tooltip use the BackColor and ForeColor set in MouseMove.
		    e.DrawBackground();
		    e.DrawBorder();
		    e.DrawText();
	    }
	}
}
