/*
 * Base for interactive map tools. Subclasses receive the mouse, keyboard, paint and exit events
 * for the map control given through SetMap, and they share cursors, modifier keys and geometry
 * helpers. The helpers measure pixel distance, point-to-segment distance, great-circle distance in
 * metres and the area of a ring on a sphere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using ILineString = NetTopologySuite.Geometries.LineString;
using NetTopologySuite.Geometries;
using Dalrilin.GIS.Controls;

namespace Dalrilin.GIS.Tools
{
	public abstract class MapToolBase
	{
		protected IMapControl _map;

		#region Курсоры...

		/// <summary>
		/// These are static, so each cursor is built once from resource bytes and shared by all
		/// tools.
		/// </summary>
		protected static Cursor CursorZoomIn = new Cursor(new System.IO.MemoryStream(Dalrilin.GIS.Properties.Resources.CursorZoomDrag));
		protected static Cursor CursorZoomOut = new Cursor(new System.IO.MemoryStream(Dalrilin.GIS.Properties.Resources.CursorZoomOut));
		protected static Cursor CursorDrag = new Cursor(new System.IO.MemoryStream(Dalrilin.GIS.Properties.Resources.CursorDrag));

		#endregion

		protected const int OffsetValue = 60;
		protected const Keys ZoomModifierKey = Keys.Control;
		protected const Keys HscrollModifierKey = Keys.Shift;
		protected const Keys InfoModifierKey = Keys.Control;

		public abstract Cursor CursorDefault { get; }

		public abstract void MouseDown(MouseEventArgs e);
		public abstract void MouseMove(MouseEventArgs e);
		public abstract void MouseUp(MouseEventArgs e);
		public abstract void DoubleClick(EventArgs e);
		public abstract void MouseWheel(MouseEventArgs e);
		public abstract void MouseHWheel(MouseEventArgs e);
		public abstract void KeyDown(KeyEventArgs e);
		public abstract void Paint(PaintEventArgs e);
		public abstract void Exit();

		public virtual void SetMap(IMapControl map)
		{
			_map = map;
		}

		protected static double Length(PointF point1, PointF point2)
		{
			return Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
		}

		protected static double Length(IPoint point1, IPoint point2)
		{
			// Converts degrees to radians, taking X as longitude and Y as latitude, then applies
			// the atan2 great-circle formula on a sphere of radius 6372795 m. For example, two
			// equator points one degree apart come out at about 111,226 m.
			var latA = point1.Y * Math.PI / 180;
			var latB = point2.Y * Math.PI / 180;
			var lonA = point1.X * Math.PI / 180;
			var lonB = point2.X * Math.PI / 180;

			var difLon = Math.Abs(lonB - lonA);

			var c0 = Math.Cos(latA);
			var c1 = Math.Cos(latB);
			var c2 = Math.Cos(difLon);
			var s0 = Math.Sin(latA);
			var s1 = Math.Sin(latB);
			var s2 = Math.Sin(lonB - lonA);

			return 6372795 * Math.Atan2(Math.Sqrt(Math.Pow(c1 * s2, 2) + Math.Pow(c0 * s1 - s0 * c1 * c2, 2)), s0 * s1 + c0 * c1 * c2);
		}

		/// <summary>
		/// The dot products c1 and c2 detect a perpendicular foot that falls beyond p0 or p1, and
		/// in that case the distance to that end is returned. Otherwise the foot pb is where the
		/// perpendicular through p meets the segment's line, with vertical and horizontal segments
		/// handled separately to avoid dividing by zero. E.g. p=(0,1), p0=(-1,0), p1=(1,0) gives
		/// c1=2, c2=-2, pb=(0,0) and a distance of 1.
		/// </summary>
		protected double Distance(PointF p, PointF p0, PointF p1)
		{
			var v = new PointF(p1.X - p0.X, p1.Y - p0.Y);
			var w = new PointF(p.X - p0.X, p.Y - p0.Y);
			var w1 = new PointF(p.X - p1.X, p.Y - p1.Y);

			var c1 = w.X * v.X + w.Y * v.Y;
			var c2 = w1.X * v.X + w1.Y * v.Y;

			if (c1 <= 0) return Length(p, p0);
			if (c2 >= 0) return Length(p, p1);

			PointF pb;

			if (p0.X - p1.X == 0)
			{
				pb = new PointF(p0.X, p.Y);
			}
			else if (p0.Y - p1.Y == 0)
			{
				pb = new PointF(p.X, p0.Y);
			}
			else
			{
				double t = (p1.Y - p0.Y) / (p1.X - p0.X);
				var ax = p0.Y - t * p0.X;

				var t1 = -1 / t;
				var xb = (p.X / t + p.Y - ax) / (t - t1);

				pb = new PointF((float)xb, (float)(t * xb + ax));
			}

			return Length(p, pb);
		}

		/// <summary>
		/// Adds an angular term for each pair of consecutive vertices, so the ring should end on
		/// its first point. The absolute value makes vertex order irrelevant, and scaling by 2R²
		/// with R = 6378137 m gives square metres. A ring with fewer than two points gives 0.
		/// </summary>
		protected double CalculateArea(ILineString exterior)
		{
			var area = 0.0;

			for (var i = 0; i < exterior.NumPoints - 1; i++)
			{
				area += Math.Atan(
						Math.Tan(
							(
								(Math.PI / 180) * (exterior.GetPointN(i + 1).X - exterior.GetPointN(i).X) / 2)) *
							Math.Sin(
								(Math.PI / 180) * (exterior.GetPointN(i + 1).Y + exterior.GetPointN(i).Y) / 2) /
							Math.Cos(
								(Math.PI / 180) * (exterior.GetPointN(i + 1).Y - exterior.GetPointN(i).Y) / 2));
			}

			if (area < 0)
			{
				area *= -1;
			}

			return area * 2 * Math.Pow(6378137.0, 2);
		}
	}
}
