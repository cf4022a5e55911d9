/*
 * Draws a draggable round handle centred on the screen point of Position: a white disc of radius
 * 8.5 with a grey 3-pixel ring of radius 5.7. Only the left button starts a drag, and each mouse
 * move then shifts Position by the delta since the previous event.
 */
using System.Drawing;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using Dalrilin.GIS.Shapes;

namespace Dalrilin.GIS.Routing
{
	public class IntermediateMarker : Marker
	{
		public IntermediateMarker(IPoint position) : base(position)
		{}

		private const float ExRadius = 8.5f;
		private const float InRadius = 5.7f;
		private const int IncSize = 7;

		public override void MouseDown(MouseEventArgs e)
		{
			if (MapControl == null || e.Button != MouseButtons.Left) return;
			var point = MapControl.GeoToScreen(Position);
			// The hit radius is 8.5 + 7 = 15.5 pixels, so a press 15 pixels from the centre grabs
			// the marker and one 16 pixels away does not.
			if (Length(e.Location, point) <= ExRadius + IncSize)
			{
				IsMouseOver = true;
				IsMoving = true;
			}
			_lastMouseLocation = e.Location;
		}

		public override void MouseMove(MouseEventArgs e)
		{
			if (MapControl == null) return;
			var point = MapControl.GeoToScreen(Position);
			if (IsMoving)
			{
				point.Offset(e.X - _lastMouseLocation.X, e.Y - _lastMouseLocation.Y);
				Position = MapControl.ScreenToGeo(point);
			}
			else
			{
				IsMouseOver = Length(e.Location, point) <= ExRadius + IncSize;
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
			var point = MapControl.GeoToScreen(Position);
			g.FillEllipse(Brushes.White, point.X - ExRadius, point.Y - ExRadius, 2*ExRadius, 2*ExRadius);
			using (var pen = new Pen(Color.FromArgb(0xff, 96, 96, 96), 3)
			               { LineJoin = System.Drawing.Drawing2D.LineJoin.Round })
			{
				g.DrawArc(pen, point.X - InRadius, point.Y - InRadius, 2*InRadius, 2*InRadius, 0, 360);
			}
		}
	}
}
