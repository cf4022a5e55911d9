/*
 * Turns the power-supply events of a state interval into map markers, one per located
 * PowerSupplyState, each placed at its own event's position and time. The icon is chosen by event
 * kind from three prebuilt 24-pixel images, and the title joins the event text with its time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Dalrilin.GIS.Layers.Track.States;
using Image = System.Drawing.Image;

namespace Dalrilin.GIS.Layers.Track.Markers
{
  /// <summary>
  /// Иконка статуса о состоянии питания
  /// </summary>
  public class PowerSupplyMarker : TrackMarkerBase
  {
    private static readonly Image _faultImage;
    private static readonly Image _recoveryImage;
    private static readonly Image _cutOffImage;

    private readonly StatesInformation _states;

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

    static PowerSupplyMarker()
    {
      // Each resource is redrawn onto a transparent 24x24 bitmap once per type, so all markers
      // share the same three images.
      _faultImage = new Bitmap(24, 24);
      using (var g = Graphics.FromImage(_faultImage))
      {
        g.Clear(Color.Transparent);
        g.DrawImage(Dalrilin.Properties.Resources.battery, 0, 0, 24, 24);
      }

      _recoveryImage = new Bitmap(24, 24);
      using (var g = Graphics.FromImage(_recoveryImage))
      {
        g.Clear(Color.Transparent);
        g.DrawImage(Dalrilin.Properties.Resources.plug, 0, 0, 24, 24);
      }

      _cutOffImage = new Bitmap(24, 24);
      using (var g = Graphics.FromImage(_cutOffImage))
      {
        g.Clear(Color.Transparent);
        g.DrawImage(Dalrilin.Properties.Resources.battery_caution, 0, 0, 24, 24);
      }
    }

    /// <summary>
    /// Иконка
    /// </summary>
    public override Image Image
    {
      get
      {
        // TurnOn shares the recovery image with MainsSupplyRecovery; any other value throws
        // NotImplementedException.
        switch (State.State)
        {
          case EPowerSupplyState.MainsSupplyFault:
            return _faultImage;
            
          case EPowerSupplyState.MainsSupplyRecovery:
          case EPowerSupplyState.TurnOn:
            return _recoveryImage;

          case EPowerSupplyState.CutOff:
            return _cutOffImage;
        }
        throw new System.NotImplementedException();
      }
      protected set { return; }
    }

    /// <summary>
    /// Заголовок маркера
    /// </summary>
    public override string Text
    {
      get { return $"{State.Text} {Time:G}"; }
    }

    /// <summary>
    /// Состояние состояния питания
    /// </summary>
    public PowerSupplyState State { get; }

    /// <summary>
    /// Time and location come from the given event, not from the interval's first state.
    /// </summary>
    public PowerSupplyMarker(StatesInformation states, PowerSupplyState state, bool print) : base(state.Time, state.Location, print)
    {
      _states = states;
      State = state;
    }

    /// <summary>
    /// Возвращает маркеры для заданой стоянки
    /// </summary>
    /// <param name="info">Стоянка</param>
    /// <param name="duration">Минимальная длительность для ее отображения</param>
    /// <param name="show">Выводить ли данную стоянку на карте</param>
    /// <returns>Маркеры</returns>
    public static PowerSupplyMarker[] GetPoints(StatesInformation info, TimeSpan duration, bool show)
    {
      var res = new List<PowerSupplyMarker>(3);

      // States of other kinds are skipped, and markers follow list order. Every marker gets the
      // same print flag, computed from the whole interval's completeness and length rather than
      // from its own event.
      foreach (var state in info.States.OfType<PowerSupplyState>())
      {
        if (state.HasLocation)
        {
          res.Add(new PowerSupplyMarker(info, state, show && (!info.Complete || info.Duration >= duration)));
        }
      }

      // Empty when no power event has a location.
      return res.ToArray();
    }
  }
}
