using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Dalrilin.GIS.Layers.Track.States;
using Image = System.Drawing.Image;

namespace Dalrilin.GIS.Layers.Track.Markers
{
  /// <summary>
  /// Иконка для статуса об ошибке навигации
  /// </summary>
  public class NavigationMarker : TrackMarkerBase
  {
    private static readonly Image _faultImage;
    private static readonly Image _recoveryImage;

    private readonly StatesInformation _states;

    /// <summary>
    /// Состояние GPS
    /// </summary>
    private readonly GPSState _state;

    /// <summary>
    /// Признак завершенности стоянки (в случае если она была обрезана при печати отчета задается false)
    /// </summary>
    public bool Complete
    {
      get { return _states.Complete; }
    }

    /// <summary>
    /// Длительность
    /// </summary>
    public TimeSpan Duration
    {
      get { return _states.Duration; }
    }

    /// <summary>
    /// Icons are drawn once per type into 24x24 bitmaps shared by every marker of that type.
    /// </summary>
    static NavigationMarker()
    {
      _faultImage = new Bitmap(24, 24);
      using (var g = Graphics.FromImage(_faultImage))
      {
        g.Clear(Color.Transparent);
        g.DrawImage(Dalrilin.Properties.Resources.satteliteFault, 0, 0, 24, 24);
      }

      _recoveryImage = new Bitmap(24, 24);
      using (var g = Graphics.FromImage(_recoveryImage))
      {
        g.Clear(Color.Transparent);
        g.DrawImage(Dalrilin.Properties.Resources.satteliteGood, 0, 0, 24, 24);
      }
    }

    /// <summary>
    /// Иконка маркера
    /// </summary>
    public override Image Image
    {
      get
      {
        // Loss states (fault, short circuit, open circuit) are checked first, then recovery.
        if (_state.IsInitial)
          return _faultImage;

        if (_state.IsComplete)
          return _recoveryImage;

        // Restoring states other than Recovery get no icon, so Draw would receive null for them.
        return null;
      }
      // The icon depends only on the state, so assignments are ignored.
      protected set { return; }
    }

    /// <summary>
    /// Заголовок маркера
    /// </summary>
    public override string Text
    {
      get { return $"{_state.Text} {Time:G}"; }
    }

    public GPSState State
    { get { return _state; } }

    /// <summary>
    /// The marker sits at the time and place of its own state, not at the start of the whole
    /// interval.
    /// </summary>
    public NavigationMarker(StatesInformation states, GPSState state, bool print) : base(state.Time, state.Location, print)
    {
      _states = states;
      _state = state;
    }

    /// <summary>
    /// Возвращает маркеры для заданной стоянки
    /// </summary>
    /// <param name="info">Стоянка</param>
    /// <param name="duration">Минимальная длительность для ее отображения</param>
    /// <param name="show">Выводить ли данную стоянку на карте</param>
    /// <returns>Маркеры</returns>
    public static NavigationMarker[] GetPoints(StatesInformation info, TimeSpan duration, bool show)
    {
      var res = new List<NavigationMarker>(2);

      GPSState state;

      // The first state gives the loss marker; it is skipped when it is not a GPS state or has no
      // position.
      var s = info.States.First() as GPSState;
      if (s != null && s.HasLocation)
      {
        state = s;
        // A cut-off interval is always printed; a finished one only if it lasted at least the
        // given time.
        res.Add(new NavigationMarker(info, state, show && (!info.Complete || info.Duration >= duration)));
      }
      // A second marker is added only when the interval ends with a recovery. With a single state,
      // first and last are the same object, so it is tested twice.
      s = info.States.Last() as GPSState;
      if (s != null && s.IsComplete && s.HasLocation)
      {
        state = s;
        res.Add(new NavigationMarker(info, state, show && (!info.Complete || info.Duration >= duration)));
      }

      return res.ToArray();
    }
  }
}
