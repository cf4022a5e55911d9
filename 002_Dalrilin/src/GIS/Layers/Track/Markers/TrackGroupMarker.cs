/*
 * Gathers several track markers into one cluster drawn at a shared screen point. Add updates that
 * point as items arrive, and Draw either hands off to a lone marker or paints an information icon
 * with a count badge.
 */
using System.Drawing;
using System.Linq;
using Dalrilin.GIS;

namespace Dalrilin.GIS.Layers.Track.Markers
{
  /// <summary>
  /// Маркер для отображения групп параметров навигационного пакета
  /// </summary>
  public class TrackGroupMarker : GroupMarkerBase<TrackMarkerBase>
  {
    private static readonly Image _image;

    public const int IMAGE_SIZE = 24;

    static TrackGroupMarker()
    {
      _image = new Bitmap(IMAGE_SIZE, IMAGE_SIZE);

      using (var g = Graphics.FromImage(_image)) {
        g.Clear(Color.Transparent);
        g.DrawImage(Dalrilin.Properties.Resources.information16x16, 0, 0, IMAGE_SIZE, IMAGE_SIZE);
      }
    }

    public override void Add(TrackMarkerBase item)
    {
      _markers.Add(item);
      // The first item sets the point directly; later ones are merged with the current value
      // through AveragePoint.
      _averagedLocation = _markers.Count == 1 ? item.ScreenLocation : AveragePoint(_averagedLocation, item.ScreenLocation);
    }

    /// <summary>
    /// Отображение маркера группы
    /// </summary>
    /// <param name="g">Контекст отображения</param>
    public void Draw(Graphics g)
    {
      if (_markers.Count == 0)
        return;

      if (_markers.Count == 1)
      {
        _markers.First().Draw(g);
        return;
      }


      using (var font = GetFontOfQuantity())
      {
        var state = g.Save();

        g.TranslateTransform((float)_averagedLocation.X, (float)_averagedLocation.Y);
        g.DrawImageUnscaled(_image, -IMAGE_SIZE / 2, -IMAGE_SIZE / 2);

        var amountString = _markers.Count.ToString();

        var amountSize = g.MeasureString(amountString, font);
        // Truncates the measured size and pads it: 13.6 wide by 9.2 high becomes 17 by 11, so the
        // badge spans x 12 to 29 and y -23 to -12, sitting on the icon's upper right corner.
        amountSize.Height = (int)amountSize.Height + 2;
        amountSize.Width = (int)amountSize.Width + 4;
        using (var backgroundBrush = new SolidBrush(Color.FromArgb(239, 238, 237)))
          g.FillRectangle(backgroundBrush, IMAGE_SIZE / 2, -(IMAGE_SIZE / 2 + amountSize.Height), amountSize.Width, amountSize.Height);
        g.DrawRectangle(Pens.Black, IMAGE_SIZE / 2, -(IMAGE_SIZE / 2 + amountSize.Height), amountSize.Width, amountSize.Height);
        g.DrawString(amountString, font, Brushes.Black, IMAGE_SIZE / 2 + 1, -(IMAGE_SIZE / 2 + amountSize.Height));
        // Restoring undoes the translation, so later drawing uses the caller's coordinates.
        g.Restore(state);
      }
    }
  }
}
