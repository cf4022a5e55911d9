/*
 * Base for interactive map markers. Subclasses handle mouse events and painting for a geographic
 * Position, and they need MapControl to convert between map and screen coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using Dalrilin.GIS.Controls;

namespace Dalrilin.GIS.Shapes
{
	public abstract class Marker : IDisposable
	{
		protected Point _lastMouseLocation;

		public IMapControl MapControl { get; set; }
		public IPoint Position { get; set; }
		public bool IsMouseOver { get; protected set; }
		public bool IsMoving { get; protected set; }

		protected Marker(IPoint position)
		{
			Position = position;
		}

		public abstract void MouseDown(MouseEventArgs e);
		public abstract void MouseMove(MouseEventArgs e);
		public abstract void MouseUp(MouseEventArgs e);
		public abstract void OnPaint(Graphics g);
		public virtual void Dispose()
		{}

		/// <summary>
		/// Straight-line pixel distance, e.g. (0,0) to (3,4) gives 5.
		/// </summary>
		protected static double Length(Point point1, Point point2)
		{
			return Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
		}
	}
}
