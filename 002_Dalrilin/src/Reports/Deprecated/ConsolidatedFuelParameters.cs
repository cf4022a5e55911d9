/*
 * Holds the parameters for a consolidated fuel report: vehicle ids, sensor group ids, a parking
 * duration threshold with a flag to show parkings, and a period whose end is clamped to the
 * present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dalrilin.Reports.Deprecated
{
  public class ConsolidatedFuelParameters : ReportParametersBase
  {
    private DateTime _endTime;

    [Browsable(false)]
    public List<long> IdsOfVehicles { get; set; }

    [Browsable(false)]
    public List<int> IdsOfGroupsSensors { get; set; }

    public TimeSpan MinimumParkingDuration { get; set; }

    public bool ShowParkings { get; set; }

    public DateTime BeginTime { get; set; }

    public DateTime EndTime
    {
      set
      {
        // An end later than now is replaced by today's date plus the whole seconds elapsed so far,
        // so 14:05:07.8 becomes 14:05:07.
        this._endTime = value > DateTime.Now ? DateTime.Now.Date.AddSeconds((int)(DateTime.Now - DateTime.Now.Date).TotalSeconds) : value;
      }
      get
      {
        return this._endTime;
      }
    }
  }
}
