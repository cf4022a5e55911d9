/*
 * Groups a run of track events and derives from it the interval's start, end, length and whether
 * it finished; the markers use these for titles and print decisions. The event classes share
 * StateBase: each marks whether it opens an interval (IsInitial) or closes one (IsComplete) and
 * gives a display text. Any enum value without a text throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.GIS.Layers.Track.States
{
  /// <summary>
  /// Селективное состояние навигации
  /// </summary>
  public class StatesInformation
  {
    /// <summary>
    /// Состояния
    /// </summary>
    public List<StateBase> States { get; } = new List<StateBase>();

    /// <summary>
    /// These caches are filled on the first read of the matching property; states added to the list
    /// afterwards do not change an already computed value.
    /// </summary>
    private DateTime? _from;
    private DateTime? _till;

    private TimeSpan? _duration;

    private bool? _complete;

    /// <summary>
    /// Признак завершенности стоянки (в случае если она была обрезана при печати отчета задается false)
    /// </summary>
    public bool Complete
    {
      get
      {
        if (_complete.HasValue)
          return _complete.Value;
        // An interval counts as complete only when its last state closes it, for example a stop
        // followed by a start; a stop that is still the last state yields false.
        _complete = States.Last().IsComplete;
        return _complete.Value;
      }
    }

    /// <summary>
    /// Момент времени начала
    /// </summary>
    public DateTime FromTime
    {
      get
      {
        if (_from.HasValue)
          return _from.Value;
        _from = States.First().Time;
        return _from.Value;
      }
    }

    /// <summary>
    /// Момент времени завершения
    /// </summary>
    public DateTime ToTime
    {
      get
      {
        if (_till.HasValue)
          return _till.Value;
        // For an unfinished interval this is the time of its last recorded event, not of a closing
        // one.
        _till = States.Last().Time;
        return _till.Value;
      }
    }

    /// <summary>
    /// Длительность
    /// </summary>
    public TimeSpan Duration
    {
      get
      {
        if (_duration.HasValue)
          return _duration.Value;
        // Built from the cached end and start, so 10:00 to 10:45 gives 45 minutes; with a single
        // state it is zero.
        _duration = ToTime - FromTime;
        return _duration.Value;
      }
    }

    /// <summary>
    /// The first state is added here, so a freshly built object already holds one state for First
    /// and Last.
    /// </summary>
    public StatesInformation(StateBase state)
    {
      States.Add(state);
    }
  }

  /// <summary>
  /// Состояние 'Остановка'
  /// </summary>
  public class MotionState : StateBase
  {
    /// <summary>
    /// Событие
    /// </summary>
    public EMotionState State { get; }

    /// <summary>
    /// A stop opens a motion interval and a start closes it, matching the parking that
    /// ParkingMarker displays.
    /// </summary>
    public override bool IsInitial
    {
      get { return State == EMotionState.Stop; }
    }

    public override bool IsComplete
    {
      get { return State == EMotionState.Start; }
    }

    public MotionState(EMotionState state, DateTime time, NetTopologySuite.Geometries.Point location) : base(time, location)
    {
      State = state;
    }

    /// <summary>
    /// Текст состояния
    /// </summary>
    /// <returns></returns>
    public override string Text
    {
      get
      {
        switch (State)
        {
          case EMotionState.Stop:
            return "Остановка";
          case EMotionState.Start:
            return "Начало движения";
          default:
            throw new NotImplementedException();
        }
      }
    }

    /// <summary>
    /// Признак наличия информации для отображения
    /// </summary>
    public override bool Print
    {
      // Only a located stop is printable; a start event is never printed.
      get { return HasLocation && State == EMotionState.Stop; }
    }
  }

  /// <summary>
  /// Состояние 'GPS'
  /// </summary>
  public class GPSState : StateBase
  {
    /// <summary>
    /// Событие
    /// </summary>
    public EGPSState State { get; }

    public override bool IsInitial
    {
      get
      {
        // A fault and both antenna problems open a GPS interval.
        switch (State)
        {
          case EGPSState.Fault:
          case EGPSState.ShortCircuit:
          case EGPSState.OpenCircuit:
            return true;

          default:
            return false;
        }
      }
    }

    public override bool IsComplete
    {
      // Only Recovery closes a GPS interval; RecoveryShortCircuit and RecoveryOpenCircuit neither
      // open nor close one.
      get { return State == EGPSState.Recovery; }
    }

    public GPSState(EGPSState state, DateTime time, NetTopologySuite.Geometries.Point location) : base(time, location)
    {
      State = state;
    }

    /// <summary>
    /// Текст состояния
    /// </summary>
    /// <returns></returns>
    public override string Text
    {
      get
      {
        switch (State)
        {
          case EGPSState.Fault:
            return "Нет навигации";
          case EGPSState.Recovery:
            return "Есть навигация";
          case EGPSState.ShortCircuit:
            return "Короткое замыкание антенного входа";
          case EGPSState.RecoveryShortCircuit:
            return "Восстановление короткого замыкания антенного входа";
          case EGPSState.OpenCircuit:
            return "Антенна отключена";
          case EGPSState.RecoveryOpenCircuit:
            return "Антенна подключена";
          default:
            throw new NotImplementedException();
        }
      }
    }
  }

  /// <summary>
  /// Сосотояние 'Состояния питания'
  /// </summary>
  public class PowerSupplyState : StateBase
  {
    /// <summary>
    /// Событие
    /// </summary>
    public EPowerSupplyState State { get; set; }

    /// <summary>
    /// State has a public setter, so these flags follow any later change to it.
    /// </summary>
    public override bool IsInitial
    {
      get { return State == EPowerSupplyState.MainsSupplyFault; }
    }

    /// <summary>
    /// CutOff and TurnOn neither open nor close an interval.
    /// </summary>
    public override bool IsComplete
    {
      get { return State == EPowerSupplyState.MainsSupplyRecovery; }
    }

    public PowerSupplyState(EPowerSupplyState state, DateTime time, NetTopologySuite.Geometries.Point location) : base(time, location)
    {
      State = state;
    }

    /// <summary>
    /// Текст состояния
    /// </summary>
    /// <returns></returns>
    public override string Text
    {
      get
      {
        switch (State)
        {
          case EPowerSupplyState.MainsSupplyFault:
            return "Переход на резервное электропитание";
          case EPowerSupplyState.MainsSupplyRecovery:
            return "Переход на основное электропитание";
          case EPowerSupplyState.CutOff:
            return "Критическое состояние резервного электропитания";
          case EPowerSupplyState.TurnOn:
            return "Включение терминала";
          default:
            throw new NotImplementedException();
        }
      }
    }
  }

  /// <summary>
  /// Состояние 'Потеря/появление связи с объектом'
  /// </summary>
  public class ConnectionState : StateBase
  {
    /// <summary>
    /// Состояние
    /// </summary>
    public EConnectionState State { get; }

    /// <summary>
    /// Fault opens a connection interval and Recovery closes it.
    /// </summary>
    public override bool IsInitial
    {
      get { return State == EConnectionState.Fault; }
    }

    public override bool IsComplete
    {
      get { return State == EConnectionState.Recovery; }
    }

    public ConnectionState(EConnectionState state, DateTime time, NetTopologySuite.Geometries.Point location) : base(time, location)
    {
      State = state;
    }

    /// <summary>
    /// Текст состояния
    /// </summary>
    /// <returns></returns>
    public override string Text
    {
      get
      {
        switch (State)
        {
          case EConnectionState.Fault:
            return "Нет связи с объектом";
          case EConnectionState.Recovery:
            return "Связь с объектом восстановленна";
          default:
            throw new NotImplementedException();
        }
      }
    }
  }

  /// <summary>
  /// Базовый класс для состояний
  /// </summary>
  public abstract class StateBase
  {
    /// <summary>
    /// Момент времени
    /// </summary>
    public DateTime Time { get; }

    /// <summary>
    /// Местоположение
    /// </summary>
    public NetTopologySuite.Geometries.Point Location { get; }

    /// <summary>
    /// The marker builders check this before creating a marker, so states without a position never
    /// reach the map.
    /// </summary>
    public bool HasLocation
    {
      get { return Location != null; }
    }

    /// <summary>
    /// Subclasses return true here for the event that begins an interval, and IsComplete for the
    /// one that ends it; StatesInformation.Complete reads IsComplete of the last state.
    /// </summary>
    public abstract bool IsInitial { get; }

    public abstract bool IsComplete { get; }

    protected StateBase(DateTime time, NetTopologySuite.Geometries.Point location)
    {
      Time     = time;
      Location = location;
    }

    /// <summary>
    /// Текст состояния
    /// </summary>
    /// <returns></returns>
    public abstract string Text { get; }

    /// <summary>
    /// Признак наличия информации для отображения
    /// </summary>
    public virtual bool Print { get { return false; } }
  }
}
