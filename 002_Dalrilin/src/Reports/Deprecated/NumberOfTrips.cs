/*
 * Builds a trips report. GetReport works through the requested units, up to eight at a time. For
 * each unit it opens a PostgreSQL connection, sets the session time zone and calls the
 * report_on_trips stored procedure, whose rows GetTrips groups into Trip objects. Each trip is
 * then tagged with a matching shift and filtered by shift, checkpoint lists, circular rides,
 * duration and mileage. Survivors are stored per unit as ReportObject entries in the shared
 * concurrent Objects bag. GetReport fills Objects before it calls the base report generation, and
 * RidesCount reads the filled bag.
 */
using Devart.Data.PostgreSql;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using Dalrilin.Domain.Model;
using Stimulsoft.Report;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Dalrilin.Reports.Deprecated
{
  public class NumberOfTrips : ReportBase
  {
    #region class ReportObject

    /// <summary>
    /// One report entry per unit: its id, name and label plus the trips that passed filtering.
    /// </summary>
    public class ReportObject
    {
      public long Id { get; }

      public string Name { get; }

      public string Label { get; }

      public List<Trip> Trips { get; } = new List<Trip>();

      public ReportObject(long id, string name, string label)
      {
        this.Id = id;
        this.Name = name;
        this.Label = label;
      }
    }
    #endregion

    #region class Trip

    /// <summary>
    /// A trip built from events that share one trip id. Most properties derive from TripEvents, so
    /// they throw InvalidOperationException if the list is empty or has no Departure or Arrival
    /// event.
    /// </summary>
    public class Trip : IInterval
    {
      #region class TripId

      public int TripId
      {
        get
        {
          // GetTrips puts only events with the same trip id into one Trip, so the first event is
          // representative.
          return this.TripEvents.First().TripId;
        }
      }
      #endregion

      #region class Departure

      public TripEvent Departure
      {
        get
        {
          // The first Departure in insertion order, which is the order the stored procedure
          // returned its rows.
          return this.TripEvents.First(e => e.Type == TripEvent.EEventType.Departure);
        }
      }
      #endregion

      #region class Arrival

      public TripEvent Arrival
      {
        get
        {
          return this.TripEvents.First(e => e.Type == TripEvent.EEventType.Arrival);
        }
      }
      #endregion

      #region class From

      public DateTime From => Departure.Time;
      #endregion

      #region class Till

      public DateTime Till => Arrival.Time;
      #endregion

      #region class Beginning

      [Browsable(false)]
      public DateTime Beginning
      {
        get
        {
          return this.From;
        }
        // The setter discards its value; Beginning always mirrors From.
        set { }
      }
      #endregion

      #region class LastTime

      [Browsable(false)]
      public DateTime LastTime
      {
        get
        {
          return this.Till;
        }
        // The setter discards its value; LastTime always mirrors Till.
        set { }
      }
      #endregion

      #region class End

      [Browsable(false)]
      public DateTime? End { set; get; }
      #endregion

      #region class Duration

      /// <summary>
      /// Departure at 08:00 and arrival at 09:15 give 01:15.
      /// </summary>
      public TimeSpan Duration => Till - From;
      #endregion

      #region class TripEvents

      public List<TripEvent> TripEvents { get; } = new List<TripEvent>();
      #endregion

      #region class Mileage

      /// <summary>
      /// Reads the first Arrival event's mileage. GetReport divides it by 1000 before checking the
      /// bounds, so 12500 is compared as 12.5. The setter discards its value.
      /// </summary>
      public double Mileage
      {
        get
        {
          return this.TripEvents.First(e => e.Type == TripEvent.EEventType.Arrival).Mileage;
        }
        set { }
      }
      #endregion
      #region class Geometry

      [Browsable(false)]
      public IGeometry Geometry { get; set; }
      #endregion

      #region class Waypoints

      /// <summary>
      /// Checkpoint names of all non-Exit events in time order, joined with ", ". Departure A,
      /// Entry B, Exit B and Arrival C give "A, B, C".
      /// </summary>
      public string Waypoints
      {
        get
        {
          return this.TripEvents
            .Where(e => e.Type != TripEvent.EEventType.Exit)
            .OrderBy(e => e.Time)
            .Aggregate("", (total, next) => total == string.Empty ? next.CheckpointName : total + ", " + next.CheckpointName);
        }
      }
      #endregion

      #region class Shift

      public Shift Shift { get; set; }
      #endregion
      #region class ShiftNumber

      public int? ShiftNumber
      {
        get
        {
          // Null when no shift matched the trip.
          return this.Shift?.Number;
        }
      }
      #endregion
      #region class ShiftDate

      /// <summary>
      /// The date the matched shift assigns to the trip's span, reduced to its date part. Falls
      /// back to the departure date when there is no shift or the shift yields no date.
      /// </summary>
      public DateTime ShiftDate
      {
        get
        {
          Shift shift = this.Shift;
          var shiftDate = shift?.ShiftDate(this.From, this.Till);
          return shiftDate.HasValue ? shiftDate.Value.Date : From.Date;
        }
      }
      #endregion
    }
    #endregion

    #region class TripEvent

    /// <summary>
    /// One row from report_on_trips: a checkpoint event of a trip with its time and mileage.
    /// </summary>
    public class TripEvent
    {
      #region class EEventType

      /// <summary>
      /// Names must match the event_type strings from the procedure exactly, because GetTrips
      /// parses them with a case-sensitive Enum.Parse.
      /// </summary>
      public enum EEventType
      {
        Departure,
        Entry,
        Exit,
        Arrival
      }
      #endregion

      #region class TripId

      public int TripId { get; set; }
      #endregion

      #region class Type

      public EEventType Type { get; set; }
      #endregion

      #region class CheckpointId

      public int CheckpointId { get; set; }
      #endregion

      #region class CheckpointName

      public string CheckpointName { get; set; }
      #endregion

      #region class Time

      public DateTime Time { get; set; }
      #endregion

      #region class Mileage

      public double Mileage { get; set; }
      #endregion
    }
    #endregion

    #region class FileName

    protected override string FileName
    {
      get
      {
        return "NumberOfTrips";
      }
    }
    #endregion

    #region class ReportParameters

    /// <summary>
    /// Explicit cast of the base parameters. It throws InvalidCastException if the report was built
    /// with another parameter type.
    /// </summary>
    public NumberOfTripsParameters ReportParameters
    {
      get
      {
        return (NumberOfTripsParameters)this._parameters;
      }
    }
    #endregion

    #region class Objects

    /// <summary>
    /// A concurrent bag because the parallel workers in GetReport add to it from several threads.
    /// Its enumeration order does not follow UnitIDs.
    /// </summary>
    public ConcurrentBag<ReportObject> Objects { get; } = new ConcurrentBag<ReportObject>();
    #endregion

    #region class RidesCount

    /// <summary>
    /// Counts distinct waypoint strings over all units, so trips along the same checkpoint sequence
    /// count once. Trips "A, B, C", "A, B, C" and "A, C" give 2.
    /// </summary>
    public int RidesCount
    {
      get
      {
        return this.Objects.SelectMany(o => o.Trips).Select(t => t.Waypoints).Distinct().Count();
      }
    }
    #endregion

    #region class constructor

    public NumberOfTrips(IReportHandlerAggregateService aggregateService, ReportParametersBase parameters) : base(aggregateService, parameters)
    {
    }
    #endregion

    #region class methods
    #region class GetReport

    /// <summary>
    /// Fills Objects with filtered trips per unit, then delegates report building to the base
    /// class.
    /// </summary>
    public override StiReport GetReport(string connectionString)
    {
      // ForAll blocks until every unit is processed, so Objects is complete before base.GetReport
      // runs. An exception in any worker surfaces as an AggregateException.
      this.ReportParameters.UnitIDs.Select(objectId => this.AggregateService.EquipmentRepository.GetById(objectId)).AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism).WithDegreeOfParallelism(8).ForAll(equipment =>
      {
        // Each worker has its own connection, released in the finally block whether or not the
        // work succeeds.
        PgSqlConnection connection = new PgSqlConnection(connectionString);

        try
        {
          connection.Open();

          using (var offsetCommand = connection.CreateCommand())
          {
            // Sends the local offset at the start of the period, minutes and daylight saving
            // included: +05:30 gives SET TIME ZONE INTERVAL '05:30:00'.
            offsetCommand.CommandText = string.Format("SET TIME ZONE INTERVAL '{0}'", TimeZoneInfo.Local.GetUtcOffset(this.ReportParameters.From));
            offsetCommand.ExecuteNonQuery();
          }

          // If any shift ends more than a day after midnight, the query window is widened. It
          // starts at the earliest shift start on From's date and ends at the latest shift end on
          // Till's date. Shifts 08:00–20:00 and 20:00–1.08:00 give a window from From's date at
          // 08:00 to the day after Till's date at 08:00. Otherwise the requested period is used
          // unchanged.
          DateTime from = (this.ReportParameters.Shifts.Any() && this.ReportParameters.Shifts.Max(s => s.Till).TotalDays > 1) ? this.ReportParameters.From.Date.Add(this.ReportParameters.Shifts.Min(s => s.From)) : this.ReportParameters.From;
          DateTime till = (this.ReportParameters.Shifts.Any() && this.ReportParameters.Shifts.Max(s => s.Till).TotalDays > 1) ? this.ReportParameters.Till.Date.Add(this.ReportParameters.Shifts.Max(s => s.Till)) : this.ReportParameters.Till;

          List<Trip> trips = this.GetTrips(connection, equipment, from, till, this.ReportParameters.DeparturePointIDs, this.ReportParameters.ArrivalPointIDs, this.ReportParameters.StopTimeInTheDestinationGeofence);

          // Each trip takes the first shift, in list order, that yields a shift date for its span,
          // or null if none does.
          trips.ForEach(t => t.Shift = this.ReportParameters.Shifts.FirstOrDefault(s => s.ShiftDate(t.From, t.Till) != null));

          // When shifts are configured, trips outside every shift are dropped. With no shifts, all
          // trips pass.
          var shiftTrips = this.ReportParameters.Shifts.Any() ? trips.Where(t => t.Shift != null).ToList() : trips;

          // A trip passes only if its departure checkpoint is in DeparturePointIDs and its arrival
          // checkpoint is in ArrivalPointIDs. With DisableCircleRides set, a trip that starts and
          // ends at the same checkpoint is rejected first: A→A is dropped, while A→B is kept.
          var filteredTrips = shiftTrips.Where(t => !this.ReportParameters.DisableCircleRides || t.Departure.CheckpointId != t.Arrival.CheckpointId ? this.ReportParameters.DeparturePointIDs.Contains(t.Departure.CheckpointId) && this.ReportParameters.ArrivalPointIDs.Contains(t.Arrival.CheckpointId) : false).ToList();
          // Each bound applies only when set, and all bounds are inclusive.
          if (this.ReportParameters.MinDuration.HasValue)
            filteredTrips = filteredTrips.Where(i => i != null ? i.Duration >= this.ReportParameters.MinDuration : true).ToList();
          if (this.ReportParameters.MaxDuration.HasValue)
            filteredTrips = filteredTrips.Where(i => i != null ? i.Duration <= this.ReportParameters.MaxDuration : true).ToList();
          if (this.ReportParameters.MinMileage.HasValue)
            filteredTrips = filteredTrips.Where(i => i != null ? i.Mileage / 1000 >= this.ReportParameters.MinMileage : true).ToList();
          if (this.ReportParameters.MaxMileage.HasValue)
            filteredTrips = filteredTrips.Where(i => i != null ? i.Mileage / 1000 <= this.ReportParameters.MaxMileage : true).ToList();

          // The entry goes into the bag before its trips are added. Both happen on this worker
          // before ForAll returns.
          ReportObject reportObject = new ReportObject(equipment.Id, equipment.Name, equipment.Label);
          this.Objects.Add(reportObject);
          reportObject.Trips.AddRange(filteredTrips);
        }
        finally
        {
          // Close only if Open succeeded; Dispose runs either way.
          if (connection.State == ConnectionState.Open)
            connection.Close();

          connection.Dispose();
        }
      });
      return base.GetReport(connectionString);
    }
    #endregion

    #region class GetTrips

    /// <summary>
    /// Runs report_on_trips for one vehicle and folds its rows into trips in reading order.
    /// Consecutive rows with the same trip_id form one Trip, so a trip id that reappears after
    /// another id starts a new Trip.
    /// </summary>
    private List<Trip> GetTrips(PgSqlConnection connection, Equipment equipment, DateTime from, DateTime till, List<long> departurePoints, List<long> arrivalPoints, TimeSpan? stopTime)
    {
      List<Trip> trips = new List<Trip>();
      using (var command = new PgSqlCommand("report_on_trips", connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = CommandTimeout })
      {
        command.Parameters.Add("p_vehicle_id", PgSqlType.Int).Value = equipment.Id;
        // Each id list is sent as a one-dimensional array parameter whose length is the list's
        // count.
        command.Parameters.Add("p_departure_point_ids", PgSqlType.Array).Value = new PgSqlArray(departurePoints.Select(id => { return (object)id; }).ToArray(), PgSqlType.Int, 1, new int[] { departurePoints.Count });
        command.Parameters.Add("p_arrival_point_ids", PgSqlType.Array).Value = new PgSqlArray(arrivalPoints.Select(id => { return (object)id; }).ToArray(), PgSqlType.Int, 1, new int[] { arrivalPoints.Count });
        command.Parameters.Add("p_checkpoint_ids", PgSqlType.Array);
        command.Parameters.Add("p_from_time", PgSqlType.TimeStampTZ).Value = from;
        command.Parameters.Add("p_till_time", PgSqlType.TimeStampTZ).Value = till;
        command.Parameters.Add("p_stop_time", PgSqlType.Interval).Value = stopTime;

        Trip trip = null;
        using (var reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            TripEvent ev = new TripEvent();
            ev.TripId = (int)reader["trip_id"];
            ev.Type = (TripEvent.EEventType)Enum.Parse(typeof(TripEvent.EEventType), (string)reader["event_type"]);
            ev.CheckpointId = (int)reader["checkpoint_id"];
            // The checkpoint name is looked up per row. It stays null when no geofence has that
            // id.
            Geofence geofence = this.AggregateService.GeofenceRepository.GetById(ev.CheckpointId);
            if (geofence != null)
              ev.CheckpointName = geofence.Name;
            ev.Time = (DateTime)reader["event_time"];
            ev.Mileage = (double)reader["mileage"];
            // A new Trip starts on the first row and whenever trip_id differs from the previous
            // row's.
            if (trip == null || trip.TripId != ev.TripId)
            {
              trip = new NumberOfTrips.Trip();
              trips.Add(trip);
            }
            trip.TripEvents.Add(ev);
          }
        }
      }
      return trips;
    }
    #endregion
    #endregion
  }
}
