using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.GIS.Layers.Track.Markers;

namespace Dalrilin.GIS.Layers.Track
{
  /// <summary>
  /// Слой для печати отчета трека
  /// </summary>
  public class ReportTrackLayer : TrackLayerBase
  {
    /// <summary>
    /// Minimum parking length; a finished stop shorter than this is loaded but its markers are not
    /// printed.
    /// </summary>
    private readonly System.TimeSpan _minDurationOfParking;

    /// <summary>
    /// Builds a layer that loads its own points and states through LoadInterval.
    /// </summary>
    public ReportTrackLayer(string layerName, long equipmentId, Color trackColor, System.TimeSpan minDurationOfParking) : base(layerName, equipmentId, trackColor)
    {
      _minDurationOfParking = minDurationOfParking;
    }

    /// <summary>
    /// Создает слой трек для печати
    /// </summary>
    /// <param name="layerName">Имя слоя</param>
    /// <param name="equipmentId">Объект для которого будет отображаться данный трек</param>
    /// <param name="trackColor">Цвет трека</param>
    /// <param name="trackPoints">Точки трека</param>
    public ReportTrackLayer(string layerName, long equipmentId, Color trackColor, IList<TrackPoint> trackPoints) : base(layerName, equipmentId, trackColor)
    {
      // Layer built from given points; _minDurationOfParking stays zero, so every finished stop
      // would pass the length check.
      _locations.AddRange(trackPoints);
    }

    /// <summary>
    /// Загружает данные для заданого интервала
    /// </summary>
    /// <param name="connection">Соединение для выполнения запросов к БД</param>
    /// <param name="from">Начало интервала</param>
    /// <param name="till">Конец интервала</param>
    public override void LoadInterval(PgSqlConnection connection, System.DateTime from, System.DateTime till)
    {
      // Track points must be loaded before the motion states that are placed along them.
      base.LoadInterval(connection, from, till);

      // The last argument is passed as true; what it selects is decided in the base class.
      LoadMotionStates(connection, from, till, _minDurationOfParking, true);
    }

    public override void Render(Graphics g)
    {
      // Only points marked for printing are joined into the drawn line.
      var trackPoints = _locations.Where(l => l.Print).ToList();
      DrawTrack(g, trackPoints, TrackColor);
      // Markers are drawn after the line so icons sit on top of it.
      foreach (var group in _groupMarkers) group.Draw(g);
    }
  }
}
