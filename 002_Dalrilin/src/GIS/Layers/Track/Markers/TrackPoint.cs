/*
 * Represents one recorded point of a track with its direction, speed, Race and satellite values.
 * All points are drawn with one small red-and-white dot image that is built once for the class.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Image = System.Drawing.Image;

namespace Dalrilin.GIS.Layers.Track.Markers
{
  /// <summary>
  /// Точка трека
  /// </summary>
  public class TrackPoint : TrackMarkerBase
  {
    private static readonly Image _image;

    /// <summary>
    /// Порядковый номер на сервере
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Направление
    /// </summary>
    public short Direction { get; }

    /// <summary>
    /// Скорость
    /// </summary>
    public double Speed { get; }

    /// <summary>
    /// Пробег
    /// </summary>
    public double Race { get; set; }

    /// <summary>
    /// Количество спутников
    /// </summary>
    public short Satellite { get; }

    /// <summary>
    /// Иконка маркера
    /// </summary>
    public sealed override Image Image { get; protected set; }

    /// <summary>
    /// Заголвок точки
    /// </summary>
    public override string Text
    {
      // Index counts from zero, so the title shows it plus one: index 0 reads as №1.
      get { return $"№{Index + 1} {Time:G}"; }
    }

    static TrackPoint()
    {
      _image = new Bitmap(24, 24);

      using (var g = Graphics.FromImage(_image))
      {
        g.Clear(Color.Transparent);
        // The dot sits at the image centre (12,12). The 11-pixel translucent black ellipse under
        // the 10-pixel white one leaves a one-pixel shadow at the right and bottom, and a red ring
        // and a 5-pixel red core are drawn over it.
        var center = new PointF(12, 12);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        using (var blackBrush = new SolidBrush(Color.FromArgb(120, Color.Black)))
          g.FillEllipse(blackBrush, new RectangleF(center.X - 5, center.Y - 5, 11, 11));
        g.FillEllipse(Brushes.White, new RectangleF(center.X - 5, center.Y - 5, 10, 10));
        g.DrawEllipse(Pens.Red, new RectangleF(center.X - 5, center.Y - 5, 10, 10));
        g.FillEllipse(Brushes.Red, new RectangleF(center.X - 2.5F, center.Y - 2.5F, 5, 5));
      }
    }

    public TrackPoint(int index, DateTime time, short direction, double speed, double race, short satellite, NetTopologySuite.Geometries.Point location, bool print) : base(time, location, print)
    {
      Index      = index;
      Direction  = direction;
      Speed      = speed;
      Race       = race;
      Satellite  = satellite;

      // Every point shares the static image.
      Image      = _image;
    }

    /// <summary>
    /// Отображение маркера
    /// </summary>
    /// <param name="g">Контекст отображения</param>
    public override void Draw(Graphics g)
    {
      var state = g.Save();

      g.TranslateTransform(ScreenLocation.X, ScreenLocation.Y);
      // The -12 offsets centre the 24-pixel image on the screen position.
      g.DrawImageUnscaled(Image, -12, -12);

      g.Restore(state);
    }
  }
}
