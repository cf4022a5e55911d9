/*
 * Holds the trips report parameters read by NumberOfTrips.GetReport: units, period, departure and
 * arrival checkpoint lists, a circular-ride switch, a destination stop time, shifts, and optional
 * duration and mileage bounds. Because the class opts in, only members marked JsonProperty are
 * serialized to JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Dalrilin.Reports.Deprecated
{
  [JsonObjectAttribute(MemberSerialization.OptIn)]
  public class NumberOfTripsParameters : ReportParametersBase
  {
    #region class UnitIDs

    [Browsable(false)]
    public List<long> UnitIDs { get; set; }
    #endregion


    #region class From

    public DateTime From { get; set; }
    #endregion

    #region class Till

    private DateTime _till;

    public DateTime Till
    {
      set
      {
        // A Till later than now is clamped to today plus the whole seconds elapsed, dropping any
        // fractional second.
        this._till = value > DateTime.Now ? DateTime.Now.Date.AddSeconds((int)(DateTime.Now - DateTime.Now.Date).TotalSeconds) : value;
      }
      get
      {
        return this._till;
      }
    }
    #endregion

    #region class DeparturePointIDs

    [Browsable(false)]
    [JsonProperty()]
    public List<long> DeparturePointIDs { get; set; }
    #endregion

    #region class ArrivalPointIDs

    [Browsable(false)]
    [JsonProperty()]
    public List<long> ArrivalPointIDs { get; set; }
    #endregion

    #region class DisableCircleRides

    [JsonProperty()]
    public bool DisableCircleRides { get; set; }
    #endregion

    #region class StopTimeInTheDestinationGeofence

    /// <summary>
    /// Passed unchanged to the stored procedure as p_stop_time, including null.
    /// </summary>
    [JsonProperty()]
    public TimeSpan? StopTimeInTheDestinationGeofence { get; set; }
    #endregion 

    #region class Shifts

    [JsonProperty()]
    public List<Shift> Shifts { get; set; }
    #endregion

    #region class MinDuration

    /// <summary>
    /// Duration and mileage bounds are inclusive and ignored when null. Mileage bounds are compared
    /// with trip mileage divided by 1000.
    /// </summary>
    public TimeSpan? MinDuration { get; set; }
    #endregion

    #region class MaxDuration

    public TimeSpan? MaxDuration { get; set; }
    #endregion

    #region class MinMileage

    public double? MinMileage { get; set; }
    #endregion

    #region class MaxMileage

    public double? MaxMileage { get; set; }
    #endregion
  }
}
