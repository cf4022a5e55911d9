/*
 * Draws a draggable yellow label bubble whose pointer tip sits on a geographic position. The
 * outline is built once in pixels around the tip, and every hit test and paint copies it to the
 * screen point that the map control computes for Position. A drag moves the position by the mouse
 * delta between successive events, so MouseDown must come first to seed the last mouse location.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using Dalrilin.GIS.Shapes;

namespace Dalrilin.GIS.Routing
{
	public class BoundaryMarker : Marker
	{
		private Font _fontLabel = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
		private StringFormat _sfLabel = new StringFormat {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};

		public BoundaryMarker(IPoint position) : base(position)
		{}

		public string Label { get; set; }

		private const int IncSize = 7;
		private static readonly PathData PathDataLabel;
		/// <summary>
		/// Builds the outline relative to the tip at (0,0): a 20x20 box spanning x -10..10 and y
		/// -24..-4 with 4-pixel rounded corners, joined to the tip by a short pointer. Keeping
		/// PathData lets each caller build its own GraphicsPath to transform and dispose.
		/// </summary>
		static BoundaryMarker()
		{
			using (var gp = new GraphicsPath())
			{
				gp.AddLines(new[] {new Point(0, 0), new Point(-2, -4), new Point(-6, -4)});
				gp.AddArc(new Rectangle(-10, -12, 8, 8), 90, 90);
				gp.AddLine(new Point(-10, -8), new Point(-10, -20));
				gp.AddArc(new Rectangle(-10, -24, 8, 8), 180, 90);
				gp.AddLine(new Point(-6, -24), new Point(6, -24));
				gp.AddArc(new Rectangle(2, -24, 8, 8), 270, 90);
				gp.AddLine(new Point(10, -20), new Point(10, -8));
				gp.AddArc(new Rectangle(2, -12, 8, 8), 0, 90);
				gp.AddLines(new[] {new Point(6, -4), new Point(2, -4), new Point(0, 0)});
				PathDataLabel = gp.PathData;
			}
		}

		public override void MouseDown(MouseEventArgs e)
		{
			if (MapControl == null) return;
			using (var gp = new GraphicsPath(PathDataLabel.Points, PathDataLabel.Types))
			{
				using (var m = new Matrix())
				{
					var point = MapControl.GeoToScreen(Position);
					m.Translate(point.X, point.Y);
					var rect = gp.GetBounds(m);
					// Grows the hit area by 7 pixels on every side, so it spans x -17..17 and y
					// -31..3 around the tip.
					rect.Inflate(IncSize, IncSize);
					if (rect.Contains(e.Location))
					{
						IsMouseOver = true;
						IsMoving = true;
					}
				}
			}
			// Stored even on a miss, so a later drag measures movement from this press.
			_lastMouseLocation = e.Location;
		}

		public override void MouseMove(MouseEventArgs e)
		{
			if (MapControl == null) return;
			var point = MapControl.GeoToScreen(Position);
			if (IsMoving)
			{
				// Shifts the tip's screen point by the mouse movement since the last event and
				// converts it back to map coordinates.
				point.Offset(e.X - _lastMouseLocation.X, e.Y - _lastMouseLocation.Y);
				Position = MapControl.ScreenToGeo(point);
			}
			else
			{
				using (var gp = new GraphicsPath(PathDataLabel.Points, PathDataLabel.Types))
				{
					using (var m = new Matrix())
					{
						m.Translate(point.X, point.Y);
						var rect = gp.GetBounds(m);
						rect.Inflate(IncSize, IncSize);
						IsMouseOver = rect.Contains(e.Location);
					}
				}
			}
			_lastMouseLocation = e.Location;
		}

		public override void MouseUp(MouseEventArgs e)
		{
			if (IsMoving)
				IsMoving = false;
		}

		public override void OnPaint(Graphics g)
		{
			if (MapControl == null) return;
			using (var path = new GraphicsPath(PathDataLabel.Points, PathDataLabel.Types))
			{
				var point = MapControl.GeoToScreen(Position);
				using (var m = new Matrix())
				{
					m.Translate(point.X, point.Y);
					path.Transform(m);
				}
				// Sits 0.5 right of and 13.5 above the tip, near the box centre; the centred
				// StringFormat places the label around this point.
				var p = new PointF(0.5f + point.X, -13.5f + point.Y);
				using (var pen = new Pen(Color.Black, 1) {LineJoin = LineJoin.Round})
				{
					using (var brush = new SolidBrush(Color.Yellow))
					{
						// Fill, then outline, then text, so the border and label are drawn over
						// the yellow fill.
						g.FillPath(brush, path);
						g.DrawPath(pen, path);
						g.DrawString(Label, _fontLabel, Brushes.Black, p, _sfLabel);
					}
				}
			}
		}

		public override void Dispose()
		{
			// Repeated calls return early, so the font and format are disposed only once.
			if (_disposed) return;
			_fontLabel.Dispose(); _fontLabel = null;
			_sfLabel.Dispose(); _sfLabel = null;
			_disposed = true;
		}

		private bool _disposed;
	}
}
