/*
 * Abstract base for the editable geofence shapes drawn over a map control. It holds two state
 * machines. VisualState tracks what the user is doing, and DataState tracks whether the geofence
 * needs saving; changes to DataState raise DataStateChanged. Subclasses supply the screen polygon,
 * mouse handling, shifting and geometry drawing. The base supplies hit testing, label placement
 * and label drawing, plus helpers for screen distances, the nearest rim point, ground distance and
 * border colours. DrawGeometry in a subclass is expected to set _drawLabel and _labelLocation,
 * which DrawLabel then uses.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using Dalrilin.Domain.Model;
using Dalrilin.GIS.Controls;
using Dalrilin.Properties;

namespace Dalrilin.GIS.Shapes
{
    public abstract class ShapeBase
    {
        #region Static members

        public const int DefaultAlpha = 150;
        /// <summary>
        /// Yellow with alpha 150, used as the fill colour when a geofence has no colour of its own.
        /// </summary>
        public static Color DefaultColor { get; } = Color.FromArgb(DefaultAlpha, Color.Yellow);
        /// <summary>
        /// MinWide and MaxWide limit Geofence.Wide. MaxWide is also used as the pixel run for
        /// converting ground distance to screen scale.
        /// </summary>
        public const int MinWide = 25;
        public const int MaxWide = 1000;
        public const float BorderColorCorrectionFactor = -0.5f;
        /// <summary>
        /// Pixel tolerance for grabbing a rim or node, and the radius of the drawn handle.
        /// </summary>
        protected const int NodeRadius = 5;
        /// <summary>
        /// The cursors are built once from embedded resources and shared by every shape.
        /// </summary>
        protected static Cursor _cursorInsertPoint = new Cursor(new MemoryStream(Resources.CursorInsertPoint));
        protected static Cursor _cursorMovePoint = new Cursor(new MemoryStream(Resources.CursorMovePoint));
        protected static Cursor _cursorMovePointDrag = new Cursor(new MemoryStream(Resources.CursorMovePointDrag));

        #endregion

        #region Fields

        protected IMapControl _map;
        protected Cursor _cursorDefault;
        /// <summary>
        /// Set by subclass MouseMove handlers. It is the origin for drag offsets and the point used
        /// to place the rim handle.
        /// </summary>
        protected Point _lastMouseLocation;
        protected ShapeDataStates _dataState;
        protected PointF _labelLocation;
        protected bool _drawLabel = false;

        #endregion

        #region Properties

        /// <summary>Область на геоэкране</summary>
        protected abstract IPolygon ScreenPolygon { get; }

        public Geofence Geofence { get; protected set; }

        /// <summary>Состояние данных на экране</summary>
        public ShapeDataStates DataState
        {
            // Setting the same value does nothing, so no event is raised. The event args are built
            // before the field changes, so they capture the old state. Handlers run after the
            // field is updated and see the new value. A switch to Deleted then drops the shape to
            // the Common visual state.
            get => _dataState;
            set
            {
                if (_dataState == value)
                    return;

                var e = new DataStateChangedEventArgs(_dataState, value);
                _dataState = value;
                OnDataStateChanged(e);

                if (DataState == ShapeDataStates.Deleted)
                {
                    SetInactive();
                }
            }
        }
        /// <summary>Состояние в представлении</summary>
        public ShapeVisualStates VisualState { get; protected set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Geofence is left null here, so the subclass must assign it. The shape starts as New.
        /// </summary>
        protected ShapeBase(IMapControl map, Cursor cursorDefault)
        {
            _map = map;
            _cursorDefault = cursorDefault;

            _dataState = ShapeDataStates.New;
        }

        /// <summary>
        /// Wraps an existing geofence, which starts as Unchanged and not selected.
        /// </summary>
        protected ShapeBase(IMapControl map, Cursor cursorDefault, Geofence geofence)
        {
            _map = map;
            _cursorDefault = cursorDefault;

            Geofence = geofence;

            _dataState = ShapeDataStates.Unchanged;
            VisualState = ShapeVisualStates.Common;
        }

        #endregion

        #region Events

        public event EventHandler<DataStateChangedEventArgs> DataStateChanged;

        protected void OnDataStateChanged(DataStateChangedEventArgs eventArgs)
        {
            DataStateChanged?.Invoke(this, eventArgs);
        }

        #endregion

        #region Public

        public void SetInactive()
        {
            VisualState = ShapeVisualStates.Common;
        }

        public abstract bool MouseDown(MouseEventArgs e);
        public abstract void MouseMove(MouseEventArgs e);
        protected abstract void Shift(int dx, int dy);

        public abstract void MouseUp(MouseEventArgs e);

        /// <summary>
        /// Tests the cursor's pixel coordinates against the screen-space polygon from the subclass.
        /// </summary>
        public virtual bool HitTest(MouseEventArgs e)
        {
            return ScreenPolygon.Contains(new NetTopologySuite.Geometries.Point(e.X, e.Y));
        }

        public virtual void Delete()
        {
            DataState = ShapeDataStates.Deleted;
        }

        #endregion

        #region Drawing
        public abstract void DrawGeometry(Graphics g);

        protected virtual void DrawSelection(Graphics g, System.Drawing.Drawing2D.GraphicsPath path)
        {
            using (var hatchBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent05, Color.Black, Color.Transparent))
            using (var pen = new Pen(Color.Black, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Solid, LineJoin = System.Drawing.Drawing2D.LineJoin.Round })
            {
                g.FillPath(hatchBrush, path);
                g.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Returns whether a label should be shown, and where. A null or empty name gives no label,
        /// and so do line geofences.
        /// </summary>
        protected (bool, PointF) CalculateLabelLocation(Graphics g)
        {
            if (string.IsNullOrEmpty(Geofence?.Name))
                return (false, PointF.Empty);

            switch (Geofence.Type)
            {
                case GeofenceType.Polygon:
                    {
                        var point = _map.GeoToScreen(Geofence.Geometry.Centroid);
                        // Multi-line names are split on any line-break style. The block width is
                        // the widest line, and its height is the sum of the line heights.
                        var names = Regex.Split(Geofence.Name, "\r\n|\r|\n");
                        var size = SizeF.Empty;
                        RectangleF bounds;
                        using (var path = new System.Drawing.Drawing2D.GraphicsPath())
                        using (var font = new Font(FontFamily.GenericSansSerif, Geofence.TextSize, FontStyle.Bold))
                        {
                            path.AddPolygon(_map.GeoToScreen(Geofence.Polygon.ExteriorRing));

                            foreach (var name in names)
                            {
                                var nameSize = g.MeasureString(name, font);
                                if (nameSize.Width > size.Width)
                                    size.Width = nameSize.Width;
                                size.Height += nameSize.Height;
                            }
                            bounds = path.GetBounds();
                        }

                        // The text must fit strictly inside the screen bounding box of the outer
                        // ring. Otherwise no label is drawn.
                        if (size.Width < bounds.Width && size.Height < bounds.Height)
                        {
                            // A single line is placed at the centroid. A multi-line block is
                            // offset up and left by half its measured size.
                            var locationF = names.Length > 1 ? new PointF(point.X - size.Width / 2, point.Y - size.Height / 2) : point;

                            return (true, locationF);
                        }
                        else
                        {
                            return (false, PointF.Empty);
                        }
                    }
                case GeofenceType.Circle:
                    {
                        if (Geofence.Wide.HasValue)
                        {
                            var point = _map.GeoToScreen(Geofence.Geometry.Centroid);
                            // Repeats the pixel-radius scaling used by Circle, which needs Wide to
                            // be set. Only the text width is compared with the diameter. For
                            // example, 80-pixel text fits a 100-pixel circle.
                            var distance = Distance(Geofence.Geometry.Centroid, _map.ScreenToGeo(new Point(point.X + MaxWide, point.Y)));
                            var r = (int)(Geofence.Wide.Value * MaxWide / distance);

                            SizeF size;
                            RectangleF bounds;
                            using (var path = new System.Drawing.Drawing2D.GraphicsPath())
                            using (var font = new Font(FontFamily.GenericSansSerif, Geofence.TextSize, FontStyle.Bold))
                            {
                                path.AddArc(point.X - r, point.Y - r, r * 2, r * 2, 0, 360);

                                size = g.MeasureString(Geofence.Name, font);
                                bounds = path.GetBounds();
                            }
                            if (size.Width < bounds.Width)
                            {
                                return (true, point);
                            }
                            else
                            {
                                return (false, PointF.Empty);
                            }
                        }
                        else
                        {
                            return (false, PointF.Empty);
                        }
                    }
                case GeofenceType.Line:
                    break;
            }
            return (false, PointF.Empty);
        }

        /// <summary>
        /// Draws the name as a path with a 2-pixel white outline, then fills it with the geofence
        /// text colour over that outline. The style value 1 is bold, and the text is centred on
        /// _labelLocation.
        /// </summary>
        public virtual void DrawLabel(Graphics g)
        {
            if (!_drawLabel)
                return;
            using (var path = new System.Drawing.Drawing2D.GraphicsPath())
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var outlinePen = new Pen(Color.White, 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Solid, LineJoin = System.Drawing.Drawing2D.LineJoin.Round })
            {
                path.AddString(Geofence.Name, FontFamily.GenericSansSerif, 1, Geofence.TextSize * 1.4f, _labelLocation, format);
                g.DrawPath(outlinePen, path);

                using (var fillBrush = new SolidBrush(Geofence.TextColor))
                {
                    g.FillPath(fillBrush, path);
                }
            }
        }

        /// <summary>
        /// Находит расстояние между двумя точками
        /// </summary>
        protected static double Length(PointF point1, PointF point2)
        {
            double length = Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
            return length;
        }

        /// <summary>
        /// Ближайшая точка окружности
        /// </summary>
        protected static Point NearestCirclePoint(Point centerOfTheCircle, float radius, Point point)
        {
            // A vertical line would make the slope divide by zero, so that case returns the point
            // straight above or below the centre.
            if (centerOfTheCircle.X == point.X)
                return new Point(centerOfTheCircle.X, (int)(centerOfTheCircle.Y + (point.Y >= centerOfTheCircle.Y ? radius : -radius)));
            // Intersects the line through the centre and the point with the circle, giving two
            // opposite candidates, and returns the closer one. For example, centre (0,0), radius 5
            // and point (6,8) give k ≈ 1.33, x = 3 and y = 4. The candidates are (3,4) and
            // (-3,-4), and (3,4) is returned.
            var k = (float) (centerOfTheCircle.Y - point.Y) / (centerOfTheCircle.X - point.X);
            var x = (float) Math.Sqrt(radius * radius / (1 + k * k));
            var y = k * x;
            var p1 = new Point((int) (x + centerOfTheCircle.X), (int) (y + centerOfTheCircle.Y));
            var p2 = new Point((int) (-x + centerOfTheCircle.X), (int) (-y + centerOfTheCircle.Y));
            return Length(point, p1) <= Length(point, p2) ? p1 : p2;
        }

        /// <summary>
        /// Treats X as longitude and Y as latitude in degrees. It computes the central angle on a
        /// sphere using the arctangent form, then multiplies it by 6372795. Circle compares the
        /// result directly with Wide.
        /// </summary>
        protected static double Distance(IPoint point1, IPoint point2)
        {
            var lat1 = point1.Y * Math.PI / 180;
            var lat2 = point2.Y * Math.PI / 180;
            var lon1 = point1.X * Math.PI / 180;
            var lon2 = point2.X * Math.PI / 180;

            // Расчитываем по формуле Вычисление расстояния между координатами
            var longitude = Math.Abs(lon2 - lon1);
            var cl1 = Math.Cos(lat1);
            var cl2 = Math.Cos(lat2);
            var cosl = Math.Cos(longitude);
            var sl1 = Math.Sin(lat1);
            var sl2 = Math.Sin(lat2);
            var sinl = Math.Sin(lon2 - lon1);
            return 6372795 * Math.Atan(Math.Sqrt(Math.Pow(cl2 * sinl, 2) + Math.Pow(cl1 * sl2 - sl1 * cl2 * cosl, 2)) / (sl1 * sl2 + cl1 * cl2 * cosl));
        }

        public static Color ChangeColorBrightness(Color color, float correctionFactor)
        {
            var red = (float)color.R;
            var green = (float)color.G;
            var blue = (float)color.B;

            // A negative factor scales toward black: -0.5 keeps half of each channel, so
            // (255,255,0) becomes (127,127,0). A positive factor moves each channel that fraction
            // of the way toward 255: 0.5 on 100 gives 177. Alpha is kept. A factor outside -1..1
            // yields a channel outside 0..255, which makes Color.FromArgb throw.
            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }
        #endregion

        #region DataStateChangedEventArgs
        /// <summary>
        /// Carries the state before and after a DataState change.
        /// </summary>
        public class DataStateChangedEventArgs : EventArgs
        {
            public ShapeDataStates OldValue { get; }
            public ShapeDataStates NewValue { get; }

            public DataStateChangedEventArgs(ShapeDataStates previousState, ShapeDataStates currentState)
            {
                OldValue = previousState;
                NewValue = currentState;
            }
        }
        #endregion
    }
}
