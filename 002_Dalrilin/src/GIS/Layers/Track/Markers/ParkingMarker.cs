/*
 * Builds the map marker for a parking interval. It takes the first state's position and time,
 * shows one shared parking icon unless a caller supplies another, and builds a title from the
 * interval's start, end and length. GetPoints decides from the interval's length whether the
 * marker is printed. The title reads Complete, Duration and ToTime from the same StatesInformation
 * object, which caches them on first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Dalrilin.GIS.Layers.Track.States;
using Dalrilin.UI.Converters;
using Image = System.Drawing.Image;

namespace Dalrilin.GIS.Layers.Track.Markers
{
  /// <summary>
  /// Иконка для стоянки
  /// </summary>
  public class ParkingMarker : TrackMarkerBase
  {
    private static readonly Image _image;

    /// <summary>
    /// Иконка
    /// </summary>
    public sealed override Image Image { get; protected set; }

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

    private readonly StatesInformation _states;

    /// <summary>
    /// Заголовок маркера
    /// </summary>
    public override string Text
    {
      get
      {
        // An interval whose last state does not complete it gets only its start time in the title,
        // since no end is known.
        if (_states.Complete)
        {
          // Only the two largest units are shown, and the second only when it is nonzero: 2 h 5
          // min 10 s gives hours and minutes, while 1 day 0 h 30 min gives just the day count.
          string duration;
          if (_states.Duration.Days > 0)
          {
            if (_states.Duration.Hours > 0)
              duration = $"{_states.Duration.Days} {ValueSmartConverter.Case(_states.Duration.Days, "день", "дня", "дней")} {_states.Duration.Hours} {ValueSmartConverter.Case(_states.Duration.Hours, "час", "часа", "часов")}";
            else
              duration = $"{_states.Duration.Days} {ValueSmartConverter.Case(_states.Duration.Days, "день", "дня", "дней")}";
          }
          else if (_states.Duration.Hours > 0)
          {
            if (_states.Duration.Minutes > 0)
              duration = $"{_states.Duration.Hours} {ValueSmartConverter.Case(_states.Duration.Hours, "час", "часа", "часов")} {_states.Duration.Minutes} {ValueSmartConverter.Case(_states.Duration.Minutes, "минута", "минуты", "минут")}";
            else
              duration = $"{_states.Duration.Hours} {ValueSmartConverter.Case(_states.Duration.Hours, "час", "часа", "часов")}";
          }
          else if (_states.Duration.Minutes > 0)
          {
            if (_states.Duration.Seconds > 0)
              duration = $"{_states.Duration.Minutes} {ValueSmartConverter.Case(_states.Duration.Minutes, "минута", "минуты", "минут")} {_states.Duration.Seconds} {ValueSmartConverter.Case(_states.Duration.Seconds, "секунда", "секунды", "секунд")}";
            else
              duration = $"{_states.Duration.Minutes} {ValueSmartConverter.Case(_states.Duration.Minutes, "минута", "минуты", "минут")}";
          }
          else
            duration = $"{_states.Duration.Seconds} {ValueSmartConverter.Case(_states.Duration.Seconds, "секунда", "секунды", "секунд")}";

          // When start and end fall on the same calendar day, the end is printed as a time only;
          // otherwise it is printed with its full date.
          return Time.Date == _states.ToTime.Date ? $"Стоянка: {duration} {Time:G}-{_states.ToTime:T}" : $"Стоянка: {duration} {Time:G}-{_states.ToTime:G}";
        }

        return $"Стоянка с {Time:G}";
      }
    }

    /// <summary>
    /// Casts the first stored state, so it expects the interval to start with a MotionState.
    /// </summary>
    public MotionState State
    { get { return (MotionState)_states.States[0]; } }

    static ParkingMarker()
    {
      _image = new Bitmap(24, 24);
      using (var g = Graphics.FromImage(_image))
      {
        g.Clear(Color.Transparent);
        g.DrawImage(Dalrilin.Properties.Resources.map_Parking, 0, 0, 24, 24);
      }
    }

    /// <summary>
    /// Position and time come from the first state, so that state must exist; a null image selects
    /// the shared parking icon.
    /// </summary>
    public ParkingMarker(StatesInformation states, bool print, Image image = null) : base(states.FromTime, states.States.First().Location, print)
    {
      _states = states;
      Image = image ?? _image;
    }

    /// <summary>
    /// Возвращает маркеры для заданной стоянки
    /// </summary>
    /// <param name="info">Стоянка</param>
    /// <param name="duration">Минимальная длительность для ее отображения</param>
    /// <param name="show">Выводить ли данную стоянку на карте</param>
    /// <param name="image">Иконка</param>
    /// <returns>Маркеры</returns>
    public static ParkingMarker[] GetPoints(StatesInformation info, TimeSpan duration, bool show, Image image = null)
    {
      var res = new List<ParkingMarker>(1);

      var s = info.States.First() as MotionState;
      if (s != null && s.HasLocation)
      {
        // Printed only when show is set and the interval is either cut off or at least the minimum
        // length. With a 5-minute minimum, a complete 3-minute stop gets a hidden marker, while a
        // cut-off one gets a visible marker.
        res.Add(new ParkingMarker(info, show && (!info.Complete || info.Duration >= duration), image));
      }

      // Empty when the first state is not a MotionState or has no location.
      return res.ToArray();
    }
  }
}
