// Stand-in for System.Windows.Forms.DataVisualization.Charting (Mono's copy is unimplemented): chart areas, axes, series, legends, cursor and scale view as Dalrilin uses them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AntiAliasingStyles { Text = 1 }
    public enum ChartDashStyle { NotSet, Dash, Solid }
    public enum Docking { Top }
    public enum ChartValueType { Auto, DateTime }
    public enum SeriesChartType { Line, FastLine }
    public enum AxisType { Primary, Secondary }
    public enum AxisName { X, Y }
    public enum LegendCellType { Text, SeriesSymbol }
    public enum DateTimeIntervalType { Auto, Minutes, Hours }
    public enum ChartElementType { PlottingArea }
    public enum ChartImageFormat { Png }
    public enum MarkerStyle { None, Circle }
    public enum BreakLineStyle { None }
    public enum StartFromZero { Auto }

    public abstract class ChartNamedElement
    {
        public string Name { get; set; }
        internal Chart Owner;
    }

    /// <summary>The chart's areas, series and legends; adding or removing repaints the chart.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        internal Chart Owner;
        public T this[string name] => this.First(e => e.Name == name);
        protected override void InsertItem(int index, T item) { item.Owner = Owner; base.InsertItem(index, item); Owner?.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Owner?.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); Owner?.Invalidate(); }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this, 0); AxisY = new Axis(this, 1); AxisY2 = new Axis(this, 2);
            CursorX = new Cursor(this);
        }
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Axis AxisY2 { get; }
        public Color BackColor { get; set; }
        public Cursor CursorX { get; }
        internal RectangleF Plot;

        /// <summary>Axis ranges are computed from the data on every use, so only a repaint is needed.</summary>
        public void RecalculateAxesScale() => Owner?.Invalidate();

        /// <summary>The area's series: the shown ones, or all with <paramref name="all"/>.</summary>
        internal IEnumerable<Series> Series(bool all = false) => Owner == null ? Enumerable.Empty<Series>() :
            Owner.Series.Where(s => (all || s.Enabled) && (string.IsNullOrEmpty(s.ChartArea) ? Owner.ChartAreas.IndexOf(this) == 0 : s.ChartArea == Name));

        internal bool IsDate => Series(true).Any(s => s.XValueType == ChartValueType.DateTime);

        internal bool Uses(Axis ax, Series s) => ax.Kind == 0 || (ax.Kind == 2) == (s.YAxisType == AxisType.Secondary);

        internal (double, double) Range(Axis ax)
        {
            double lo = double.MaxValue, hi = double.MinValue;
            foreach (var s in Series().Where(s => Uses(ax, s)))
                foreach (var p in s.Points)
                {
                    double v = ax.Kind == 0 ? p.X : p.Y;
                    if (!double.IsNaN(v)) { lo = Math.Min(lo, v); hi = Math.Max(hi, v); }
                }
            if (lo > hi) return (0, 1);
            if (ax.Kind > 0 && ax.IsStartedFromZero) { lo = Math.Min(lo, 0); hi = Math.Max(hi, 0); }
            if (lo == hi) { lo -= 1; hi += 1; }
            if (!ax.IsMarginVisible) return (lo, hi);
            double st = Axis.Nice((hi - lo) / 5);
            return (Math.Floor(lo / st) * st, Math.Ceiling(hi / st) * st);
        }
    }

    public class Grid
    {
        public Color LineColor { get; set; } = Color.Gray;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class LabelStyle
    {
        public Color ForeColor { get; set; } = Color.Black;
        public string Format { get; set; }
    }

    /// <summary>Stored only: the stand-in draws no scroll bar.</summary>
    public class AxisScrollBar
    {
        public Color BackColor { get; set; }
        public Color ButtonColor { get; set; }
        public Color LineColor { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>Stored only: the stand-in draws the axis without breaks.</summary>
    public class AxisScaleBreakStyle
    {
        public bool Enabled { get; set; }
        public BreakLineStyle BreakLineStyle { get; set; }
        public int Spacing { get; set; }
        public double CollapsibleSpaceThreshold { get; set; }
        public StartFromZero StartFromZero { get; set; }
    }

    public class Axis
    {
        internal readonly ChartArea Area;
        internal readonly int Kind; // 0 X, 1 Y, 2 Y2

        internal Axis(ChartArea area, int kind) { Area = area; Kind = kind; ScaleView = new AxisScaleView(this); }

        public bool IsMarginVisible { get; set; } = true;
        public bool IsStartedFromZero { get; set; } = true;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Color LineColor { get; set; } = Color.Black;
        public Grid MajorGrid { get; } = new Grid();
        public Grid MinorGrid { get; } = new Grid();
        public Grid MajorTickMark { get; } = new Grid();
        public Grid MinorTickMark { get; } = new Grid();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public AxisScaleBreakStyle ScaleBreakStyle { get; } = new AxisScaleBreakStyle();
        public AxisScaleView ScaleView { get; }
        public string Title { get; set; }
        public Font TitleFont { get; set; }
        public double Minimum => Area.Range(this).Item1;
        public double Maximum => Area.Range(this).Item2;

        public double PixelPositionToValue(double position)
        {
            RectangleF r = Area.Plot;
            double a = ScaleView.ViewMinimum, b = ScaleView.ViewMaximum;
            return Kind == 0 ? a + (position - r.Left) / r.Width * (b - a) : a + (r.Bottom - position) / r.Height * (b - a);
        }

        internal float ToPixel(double v)
        {
            RectangleF r = Area.Plot;
            double a = ScaleView.ViewMinimum, b = ScaleView.ViewMaximum;
            double p = Kind == 0 ? r.Left + (v - a) / (b - a) * r.Width : r.Bottom - (v - a) / (b - a) * r.Height;
            return (float)Math.Max(-1e6, Math.Min(1e6, p));
        }

        internal static double Nice(double d)
        {
            if (!(d > 0)) return 1;
            double e = Math.Pow(10, Math.Floor(Math.Log10(d))), f = d / e;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * e;
        }

        static readonly int[] DateSteps = { 1, 2, 5, 10, 15, 30, 60, 120, 180, 360, 720, 1440, 2880, 10080, 43200 };

        /// <summary>Grid values inside the visible range, about one per <paramref name="spacing"/> pixels.</summary>
        internal List<double> Ticks(float pixels, float spacing)
        {
            double a = ScaleView.ViewMinimum, b = ScaleView.ViewMaximum, n = Math.Max(1, pixels / spacing), step;
            if (Kind == 0 && Area.IsDate)
                step = DateSteps.Select(m => m / 1440.0).FirstOrDefault(s => (b - a) / s <= n) is double s && s > 0 ? s : Nice((b - a) / n);
            else
                step = Nice((b - a) / n);
            var ticks = new List<double>();
            for (double v = Math.Ceiling(a / step - 1e-9) * step; v <= b + step * 1e-9 && ticks.Count < 1000; v += step)
                ticks.Add(Math.Abs(v) < step * 1e-9 ? 0 : v);
            return ticks;
        }

        internal string Label(double v)
        {
            if (Kind == 0 && Area.IsDate)
                return v > -657435 && v < 2958466 ? DateTime.FromOADate(v).ToString(LabelStyle.Format ?? "dd.MM HH:mm") : "";
            return v.ToString(LabelStyle.Format ?? "G");
        }
    }

    /// <summary>The visible part of an axis: the whole range, or the range set by Zoom until ZoomReset.</summary>
    public class AxisScaleView
    {
        readonly Axis _axis;
        double _min, _max;
        internal AxisScaleView(Axis axis) { _axis = axis; }

        public DateTimeIntervalType SizeType { get; set; }
        public DateTimeIntervalType MinSizeType { get; set; }
        public double MinSize { get; set; } = double.NaN;
        public bool IsZoomed { get; private set; }
        public double ViewMinimum => IsZoomed ? _min : _axis.Minimum;
        public double ViewMaximum => IsZoomed ? _max : _axis.Maximum;
        public double Size => IsZoomed ? (_max - _min) / Cursor.Unit(SizeType) : double.NaN;

        public double Position
        {
            get => ViewMinimum;
            set { if (IsZoomed) { _max = value + (_max - _min); _min = value; _axis.Area.Owner?.Invalidate(); } }
        }

        /// <summary>Shows viewStart..viewEnd, widened about its middle to MinSize when narrower.</summary>
        public void Zoom(double viewStart, double viewEnd)
        {
            double min = double.IsNaN(MinSize) ? 0 : MinSize * Cursor.Unit(MinSizeType);
            if (viewEnd - viewStart < min)
            {
                double c = (viewStart + viewEnd) / 2;
                viewStart = c - min / 2; viewEnd = c + min / 2;
            }
            _min = viewStart; _max = viewEnd; IsZoomed = true;
            _axis.Area.Owner?.Invalidate();
        }

        public void ZoomReset() { IsZoomed = false; _axis.Area.Owner?.Invalidate(); }
    }

    /// <summary>The X cursor: a vertical line at Position and an optional selected range.</summary>
    public class Cursor
    {
        readonly ChartArea _area;
        double _position = double.NaN;
        internal double SelectionStart = double.NaN, SelectionEnd = double.NaN;
        internal Cursor(ChartArea area) { _area = area; }

        public DateTimeIntervalType IntervalType { get; set; }
        public double Interval { get; set; }
        public double Position { get => _position; set { _position = value; _area.Owner?.Invalidate(); } }

        internal static double Unit(DateTimeIntervalType t) => t == DateTimeIntervalType.Hours ? 1 / 24.0 : t == DateTimeIntervalType.Minutes ? 1 / 1440.0 : 1;

        public void SetSelectionPosition(double newStart, double newEnd)
        {
            SelectionStart = newStart; SelectionEnd = newEnd;
            _area.Owner?.Invalidate();
        }

        /// <summary>Moves the cursor to the X value under the point, in steps of Interval.</summary>
        public void SetCursorPixelPosition(PointF point, bool roundToBoundary)
        {
            double v = _area.AxisX.PixelPositionToValue(point.X), step = Interval * Unit(IntervalType);
            Position = step > 0 ? Math.Round(v / step) * step : v;
        }
    }

    public class DataPoint
    {
        internal double X, Y;
        public string ToolTip { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        readonly Series _series;
        internal DataPointCollection(Series series) { _series = series; }

        public void AddXY(object xValue, double yValue)
        {
            Add(new DataPoint { X = xValue is DateTime d ? d.ToOADate() : Convert.ToDouble(xValue), Y = yValue });
            _series.Owner?.Invalidate();
        }

        protected override void ClearItems() { base.ClearItems(); _series.Owner?.Invalidate(); }
    }

    public class Series : ChartNamedElement
    {
        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }

        public DataPointCollection Points { get; }
        public ChartValueType XValueType { get; set; }
        public SeriesChartType ChartType { get; set; }
        public AxisType YAxisType { get; set; }
        public string ChartArea { get; set; }
        public object Tag { get; set; }
        public Color Color { get; set; }
        public int BorderWidth { get; set; } = 1;
        public bool IsVisibleInLegend { get; set; } = true;
        public Color MarkerBorderColor { get; set; }
        public Color MarkerColor { get; set; }
        public int MarkerSize { get; set; } = 5;
        public MarkerStyle MarkerStyle { get; set; }

        bool _enabled = true;
        public bool Enabled { get => _enabled; set { _enabled = value; Owner?.Invalidate(); } }
    }

    public class LegendCell
    {
        public LegendCell(LegendCellType cellType, string text) { CellType = cellType; Text = text; }
        public LegendCell(LegendCellType cellType, string text, ContentAlignment alignment) : this(cellType, text) { }
        internal LegendCellType CellType;
        public string Text { get; set; }
    }

    public class LegendItem
    {
        public Color Color { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public List<LegendCell> Cells { get; } = new List<LegendCell>();
    }

    public class Legend : ChartNamedElement
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public string DockedToChartArea { get; set; }
        public Docking Docking { get; set; }
        public bool IsDockedInsideChartArea { get; set; }
        public List<LegendItem> CustomItems { get; } = new List<LegendItem>();
    }

    public class HitTestResult
    {
        public object Object { get; internal set; }
    }

    /// <summary>Positions are relative: percent of the chart's width and height.</summary>
    public class ChartGraphics
    {
        readonly Chart _chart;
        internal ChartGraphics(Chart chart, Graphics graphics) { _chart = chart; Graphics = graphics; }
        public Graphics Graphics { get; }

        public double GetPositionFromAxis(string chartArea, AxisName axis, double axisValue)
        {
            var area = _chart.ChartAreas[chartArea];
            return axis == AxisName.X ? area.AxisX.ToPixel(axisValue) * 100.0 / _chart.Width : area.AxisY.ToPixel(axisValue) * 100.0 / _chart.Height;
        }

        public RectangleF GetAbsoluteRectangle(RectangleF rectangle) => new RectangleF(
            rectangle.X * _chart.Width / 100f, rectangle.Y * _chart.Height / 100f, rectangle.Width * _chart.Width / 100f, rectangle.Height * _chart.Height / 100f);
    }

    public class ChartPaintEventArgs : EventArgs
    {
        internal ChartPaintEventArgs(object element, ChartGraphics graphics) { ChartElement = element; ChartGraphics = graphics; }
        public object ChartElement { get; }
        public ChartGraphics ChartGraphics { get; }
    }
}
