using System;
using System.Drawing;
using IPoint = NetTopologySuite.Geometries.Point;
using Image = System.Drawing.Image;

namespace Dalrilin.GIS.Layers.Track.Markers
{
  /// <summary>
  /// Базовый класс для маркеров отображаемых на слое треков
  /// </summary>
  public abstract class TrackMarkerBase : MarkerBase, ITrackMarkerBase
  {
    /// <summary>
    /// Иконка маркера
    /// </summary>
    public abstract Image Image { get; protected set; }

    /// <summary>
    /// Заголвок точки
    /// </summary>
    public abstract string Text { get; }



    /// <summary>
    /// Момент времени
    /// </summary>
    public DateTime Time { get; }

    /// <summary>
    /// Признак необходимости печати данного маркера
    /// </summary>
    public bool Print { get; set; }

    /// <summary>
    /// Location is the geographic point; ScreenLocation is used for drawing.
    /// </summary>
    protected TrackMarkerBase(DateTime time, IPoint location, bool print)
    {
      Time       = time;
      Location   = location;
      Print      = print;
    }

    /// <summary>
    /// Отображение маркера
    /// </summary>
    /// <param name="g">Контекст отображения</param>
    public virtual void Draw(Graphics g)
    {
      var state = g.Save();
      
      g.TranslateTransform(ScreenLocation.X, ScreenLocation.Y);
      // The offset -12 centres the 24x24 icons on the point; it must change if the icon size
      // changes.
      g.DrawImageUnscaled(Image, -12, -12);

      g.Restore(state);
    }
  }
}
