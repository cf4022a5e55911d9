/*
 * Builds a rides report: for each requested vehicle it finds rides between chosen starting and
 * terminal geofences, then measures each ride's movement, engine time, checkpoint visits and fuel
 * use. Execute runs GetEquipmentData for the vehicles in parallel and keeps only vehicles that
 * have rides. GetEquipmentData opens one PostgreSQL connection and sets its session time zone. It
 * reads zone visits, ignition states and track points through database functions, and GetRides
 * pairs the visits into rides. The same open connection is then used for fuel-level and flow-meter
 * readings, so the later steps depend on the rides and track points built earlier.
 */
using Dalrilin.Data;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.GIS.Geocoding;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using static Dalrilin.Reports.ReportHandlerBase;
using PgSql = Devart.Data.PostgreSql;

namespace Dalrilin.Reports.Rides
{
    /// <summary>
    /// Report handler for the rides report; Execute produces the report data and GetEquipmentData
    /// does the work for one vehicle.
    /// </summary>
    public class RidesReportHandler : GenericReportHandler<RidesReportParameters>
    {
        public RidesReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        /// <summary>
        /// Returns one group per vehicle that has at least one ride, tagged with the "rides_detail"
        /// or "rides" template name depending on parameters.Detailing. Any exception is logged and
        /// rethrown unchanged.
        /// </summary>
        protected override IReportData Execute(RidesReportParameters parameters)
        {
            try
            {
                // The query is lazy and runs only when ToList is called inside the initializer
                // below. ForceParallelism makes each vehicle's database work run concurrently,
                // each on its own connection. The result order is not guaranteed to follow
                // EquipmentIds.
                var equipments = parameters.EquipmentIds.Select(id => AggregateService.EquipmentRepository.GetById(id))
                                                        .AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                                                        .Select(vehicle => GetEquipmentData(vehicle, parameters))
                                                        .Where(data => data.Rides.Count > 0);

                var data = new RidesReportData(parameters.Detailing ? "rides_detail" : "rides")
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Equipments = equipments.ToList()
                };
                return data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds one vehicle's group and works in a fixed order: visits, rides, ignition, track,
        /// per-ride measures, mileage filters, then fuel. It returns early with no rides assigned
        /// when no ride is found.
        /// </summary>
        private GroupedData GetEquipmentData(Equipment equipment, RidesReportParameters parameters)
        {
            var fromTime = parameters.Interval.GetFromTime();
            var tillTime = parameters.Interval.GetTillTime();

            GroupedData result = new GroupedData()
            {
                EquipmentId = equipment.Id,
                EquipmentModel = equipment.Name,
                EquipmentName = equipment.Label
            };

            // This connection stays open for every query below, including the sensor reads, so the
            // session time zone set next applies to all of them.
            using (PgSql.PgSqlConnection connection = new PgSql.PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();
                using (var c = connection.CreateCommand())
                {
                    // Sets the session time zone from the local offset in effect at the start of
                    // the period, in hours and minutes, so timestamps agree with the DateTime
                    // values used here. A period spanning a daylight-saving change uses that offset.
                    c.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(fromTime)}'";
                    c.ExecuteNonQuery();
                }

                List<Visit> visits = new List<Visit>();
                // Union removes duplicate ids, so a zone listed as both a start and a terminal
                // point counts once. With five distinct ids or fewer, visits are queried zone by
                // zone. With more, they are taken from the all-geofence query below. With no ids
                // at all, the flag is true, the loop never runs and no rides are found.
                bool zone_ids_checked = parameters.StartingPoints.Union(parameters.TerminalPoints).Count() <= 5;

                // geos always comes from the all-geofence query and is used only for checkpoint
                // visits; visits feeds ride detection.
                List<Visit> geos = new List<Visit>();
                if (zone_ids_checked)
                {
                    using (var c = new PgSql.PgSqlCommand("get_visits", connection)
                    {
                        CommandType = CommandType.StoredProcedure,
                        CommandTimeout = CommandTimeout
                    })
                    {
                        c.Parameters.Add("p_equipment_id", PgSql.PgSqlType.BigInt).Value = equipment.Id;
                        c.Parameters.Add("p_zone_id", PgSql.PgSqlType.BigInt);
                        c.Parameters.Add("p_from", PgSql.PgSqlType.TimeStampTZ).Value = fromTime;
                        c.Parameters.Add("p_till", PgSql.PgSqlType.TimeStampTZ).Value = tillTime;
                        // One command is reused and only p_zone_id changes between executions.
                        // Every returned row is added, even when the geofence is not found, in
                        // which case ZoneName stays null.
                        foreach (var id in parameters.StartingPoints.Union(parameters.TerminalPoints))
                        {
                            c.Parameters["p_zone_id"].Value = id;
                            using (var reader = c.ExecuteReader())
                                while (reader.Read())
                                {
                                    var visit = new Visit();
                                    visit.ZoneId = (long)reader["zone_id"];
                                    visit.Arrival = (DateTime)reader["arrival"];
                                    visit.Departure = reader.GetNullableValue<DateTime?>("departure");
                                    // A visit with no departure is treated as lasting until the
                                    // end of the period.
                                    visit.DepartureNotNull = visit.Departure ?? tillTime;
                                    visit.ZoneName = AggregateService.GeofenceRepository.GetById((int)visit.ZoneId)?.Name;
                                    visits.Add(visit);
                                }
                        }
                    }
                }

                // Runs in both modes. Rows whose geofence is not in the repository are dropped
                // from both lists.
                using (var c = new PgSql.PgSqlCommand("get_geofence_visits", connection)
                {
                    CommandType = CommandType.StoredProcedure,
                    CommandTimeout = CommandTimeout
                })
                {
                    c.Parameters.Add("p_equipment_id", PgSql.PgSqlType.BigInt).Value = equipment.Id;
                    c.Parameters.Add("p_from", PgSql.PgSqlType.TimeStampTZ).Value = fromTime;
                    c.Parameters.Add("p_till", PgSql.PgSqlType.TimeStampTZ).Value = tillTime;
                    using (var reader = c.ExecuteReader())
                        while (reader.Read())
                        {
                            var visit = new Visit();
                            visit.ZoneId = (long)reader["zone_id"];
                            visit.Arrival = (DateTime)reader["arrival"];
                            visit.Departure = reader.GetNullableValue<DateTime?>("departure");
                            visit.DepartureNotNull = visit.Departure ?? tillTime;
                            var geofence = AggregateService.GeofenceRepository.GetById((int)visit.ZoneId);
                            if (geofence != null)
                            {
                                visit.ZoneName = geofence.Name;
                                // In the many-zones mode this query is the only source of visits,
                                // so each known geofence visit also goes to ride detection.
                                if (!zone_ids_checked)
                                    visits.Add(visit);
                                geos.Add(visit);
                            }
                        }
                }

                // Rides are built from visits only and get their equipment and point names next.
                // All track and fuel figures are added later.
                List<Ride> rides = GetRides(visits, parameters);

                rides.ForEach(r =>
                {
                    r.EquipmentId = equipment.Id;
                    r.EquipmentModel = equipment.Name;
                    r.EquipmentName = equipment.Label;
                    r.StartingPoint = AggregateService.GeofenceRepository.GetById((int)r.StartingPointId)?.Name;
                    r.TerminalPoint = AggregateService.GeofenceRepository.GetById((int)r.TerminalPointId)?.Name;
                });

                // With no rides, the ignition, track and fuel queries are skipped entirely.
                if (rides.Count == 0)
                    return result;

                List<Ignition> ignitions = new List<Ignition>();
                using (var c = new PgSql.PgSqlCommand("get_ignition_states", connection)
                {
                    CommandType = CommandType.StoredProcedure,
                    CommandTimeout = CommandTimeout
                })
                {
                    c.Parameters.Add("p_unit_id", PgSql.PgSqlType.Int).Value = equipment.Id;
                    c.Parameters.Add("p_from", PgSql.PgSqlType.TimeStampTZ).Value = fromTime;
                    c.Parameters.Add("p_till", PgSql.PgSqlType.TimeStampTZ).Value = tillTime;
                    c.Parameters.Add("p_shift_start_time", PgSql.PgSqlType.Interval).Value = null;
                    c.Parameters.Add("p_shift_end_time", PgSql.PgSqlType.Interval).Value = null;
                    using (var reader = c.ExecuteReader())
                        while (reader.Read())
                        {
                            var ignition = new Ignition();
                            ignition.Start = (DateTime)reader["p_start_time"];
                            // An ignition period that has not ended is counted up to the current
                            // time; intersecting it with a ride range later bounds it to the ride.
                            ignition.Stop = reader.GetNullableValue<DateTime?>("p_stop_time") ?? DateTime.Now;
                            ignitions.Add(ignition);
                        }
                }

                List<(DateTime, double, double)> track_points = new List<(DateTime, double, double)>();
                // The three ? placeholders are bound by position, in the order the parameters are
                // added.
                using (var c = new PgSql.PgSqlCommand("SELECT p_dt_tm, p_speed, p_race FROM track_get_object_locations(?, ?, ?)", connection) { CommandType = CommandType.Text })
                {
                    c.Parameters.Add("p_object_id", PgSql.PgSqlType.Int).Value = equipment.Id;
                    c.Parameters.Add("p_from_time", PgSql.PgSqlType.TimeStampTZ).Value = fromTime;
                    c.Parameters.Add("p_to_time", PgSql.PgSqlType.TimeStampTZ).Value = tillTime;
                    using (var reader = c.ExecuteReader())
                        while (reader.Read())
                        {
                            var date_time = (DateTime)reader["p_dt_tm"];
                            // Speed is read as a short and widened to double in the tuple. Item3
                            // (p_race) is summed below as distance.
                            var speed = (short)reader["p_speed"];
                            var race = (double)reader["p_race"];
                            track_points.Add((date_time, speed, race));
                        }
                }

                foreach (var ride in rides)
                {
                    // GetTrips splits the ride's track points into movement trips. Move time,
                    // mileage and maximum speed are aggregates over those trips, and the first two
                    // fall back to zero when there are none.
                    var trips = GetTrips(track_points, ride.Range);
                    ride.Trips.AddRange(trips);
                    ride.MoveTime = TimeSpan.FromSeconds(trips.SumEx(t => t.Duration.TotalSeconds) ?? 0);
                    ride.Mileage = trips.SumEx(t => t.Mileage) ?? 0;
                    ride.MaxSpeed = trips.MaxEx(t => t.MaxSpeed);
                    // Engine hours are the total overlap between the ride and each ignition
                    // period. For example, ignition 9:00–10:00 against a ride 9:30–11:00
                    // contributes 30 minutes.
                    ride.EngineHours = ignitions.Sum(ign =>
                    {
                        Dalrilin.Domain.Model.Range<DateTime> range = ride.Range.GetIntersectionRange(ign.Range);
                        return range == null ? default(TimeSpan?) : range.UpperBound - range.LowerBound;
                    });
                    // Engine-on time while moving: each trip's overlap with each ignition period,
                    // summed over all trips.
                    var moves_time = trips.Sum(m => ignitions.Sum(ign =>
                    {
                        Dalrilin.Domain.Model.Range<DateTime> range = m.Range.GetIntersectionRange(ign.Range);
                        if (range == null)
                            return default(TimeSpan?);
                        return range.UpperBound - range.LowerBound;
                    }));
                    // Idling is engine time not spent moving. If the subtraction is null while
                    // engine hours exist, moves_time was null, so all engine time counts as
                    // idling.
                    ride.Idling = ride.EngineHours - moves_time;
                    if (ride.Idling == null && ride.EngineHours != null)
                        ride.Idling = ride.EngineHours;
                    if (parameters.CheckPointVisitTime != null)
                    {
                        // Checkpoints are visits that start after the ride departs, end before it
                        // arrives and last longer than the threshold. An open visit has a null
                        // Departure, so the comparison is false and it is excluded.
                        var geofence_geos = geos.Where(v => v.Arrival > ride.Departure && v.Departure < ride.Arrival && v.Duration > parameters.CheckPointVisitTime.Value)
                                                .OrderBy(v => v.Arrival)
                                                .ToList();
                        var omnic_points = track_points.Where(p => ride.Range.WithinRange(p.Item1))
                                                       .OrderBy(p => p.Item1)
                                                       .ToList();
                        foreach (var v in geofence_geos)
                        {
                            // Distance from the start of the ride to the checkpoint is the sum of
                            // p_race over ride track points up to the arrival. For example, points
                            // with 100, 200 and 150 before arrival give 450.
                            v.Mileage = omnic_points.TakeWhile(p => p.Item1 <= v.Arrival).SumEx(p => p.Item3) ?? 0;
                        }
                        ride.Visits.AddRange(geofence_geos);
                    }
                }

                // Mileage is divided by 1000 before comparing. The minimum is inclusive and the
                // maximum exclusive, so with MinMileage 5 a ride with mileage 4000 gives 4 and is
                // dropped.
                if (parameters.MinMileage != null)
                    rides = rides.Where(r => (r.Mileage / 1000) >= parameters.MinMileage.Value).ToList();

                if (parameters.MaxMileage != null)
                    rides = rides.Where(r => (r.Mileage / 1000) < parameters.MaxMileage.Value).ToList();

                // The sensor context is disposed after fuel processing, but the connection opened
                // above is still used for the readings.
                using (SensorDbContext context = AggregateService.DbContextFactory.GetContext(true))
                {
                    GenericRepository<SensorBase> sensorsRepository = new GenericRepository<SensorBase>(context);

                    List<SensorBase> sensors = sensorsRepository.Query(s => s.ObjectId == equipment.Id).ToList();

                    IFuelVolumeSensor fuel_sensor = sensors.GetFuelVolumeSensor();
                    FuelConsumptionSensor fuel_flow_meter = sensors.GetMeFlowMeter();

                    List<AnalogValue> values = null;
                    List<IntervalMonotonicity> intervals = null;

                    // values and intervals stay null without a level sensor. Every use below is
                    // guarded by fuel_sensor != null, except the call to GetOperationsList.
                    if (fuel_sensor != null)
                        fuel_sensor.GetVolumeData(connection, fromTime, tillTime, out values, out intervals);

                    // The flow meter gives a running total, so each reading becomes its difference
                    // from the previous one; the first reading counts as zero. Readings 100,
                    // 103, 107 become 0, 3, 4.
                    List<ValueBase> fuel_add = fuel_flow_meter != null ?
                        fuel_flow_meter.GetDbValues(connection, fromTime, tillTime).SelectWithPrev((cur, prev, isFirst) => new ValueBase() { Time = cur.Time, Value = isFirst ? 0 : cur.Value - prev.Value }).ToList() :
                        null;

                    // Rides are walked in departure order so the scan of level values can resume
                    // near where the previous ride stopped, instead of from the first value.
                    int values_start_index = 0;
                    foreach (var ride in rides.OrderBy(r => r.Departure))
                    {
                        // Flow-meter consumption is the sum of deltas in [Departure, Arrival). It
                        // is null when there is no flow meter.
                        ride.Consumed = fuel_add?.Where(v => v.Time >= ride.Departure && v.Time < ride.Arrival).Sum(v => v.Value);

                        // Level-based figures are computed only for rides longer than 1000 in
                        // mileage and longer than 20 minutes.
                        if (fuel_sensor != null && ride.Mileage > 1000 && ride.Duration > TimeSpan.FromMinutes(20))
                        {
                            double? basis_fuel_volume = null;
                            double? target_fuel_volume = null;
                            // The basis is the last level at or before departure, and the target
                            // is the last level at or before arrival. For example, with levels 50
                            // at 10:00, 45 at 11:00 and 44 at 11:30, a ride from 10:15 to 11:10
                            // gets basis 50 and target 45. The scan stops at 11:30.
                            for (int i = values_start_index; i < values.Count; i++)
                            {
                                var value = values[i];
                                if (value.Time <= ride.Departure)
                                {
                                    basis_fuel_volume = value.SmoothedValue;
                                    target_fuel_volume = value.SmoothedValue;
                                }
                                else if (value.Time <= ride.Arrival)
                                {
                                    target_fuel_volume = value.SmoothedValue;
                                }
                                else
                                {
                                    // Stepping back one value keeps the last reading before this
                                    // point available as a basis for the next ride.
                                    values_start_index = i > 0 ? i - 1 : 0;
                                    break;
                                }
                            }
                            ride.InitialVolume = basis_fuel_volume;
                            ride.FinalVolume = target_fuel_volume;
                            // Fills and thefts are attributed to a ride when their interval starts
                            // within [Departure, Arrival).
                            ride.Filled = intervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && i.FromTime >= ride.Departure && i.FromTime < ride.Arrival).Sum(i => i.Value);
                            ride.Stolen = intervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && i.FromTime >= ride.Departure && i.FromTime < ride.Arrival).Sum(i => i.Value);
                            if (fuel_flow_meter == null)
                            {
                                // Without a flow meter, consumption is the level drop plus fills
                                // plus thefts: 50 + 20 − 45 + 0 = 25. A negative result becomes
                                // null, and a missing basis or target makes it null as well.
                                var consumed = ride.InitialVolume + ride.Filled - ride.FinalVolume + ride.Stolen;
                                ride.Consumed = consumed < 0 ? null : consumed;
                            }
                        }

                        // The trip scan index restarts at zero for each ride because it is
                        // declared inside the ride loop. Trips are walked by start time so it can
                        // advance.
                        int values_start_in_motion_index = 0;
                        foreach (var trip in ride.Trips.OrderBy(t => t.Start))
                        {
                            double? consumed = null;
                            if (fuel_flow_meter != null)
                                consumed = fuel_add?.Where(v => v.Time >= trip.Start && v.Time < trip.Stop).Sum(v => v.Value);
                            else if (fuel_sensor != null && ride.Mileage > 1000 && ride.Duration > TimeSpan.FromMinutes(10) && ride.Consumed != null)
                            {
                                double? basis_fuel_volume = null;
                                double? target_fuel_volume = null;
                                for (int i = values_start_in_motion_index; i < values.Count; i++)
                                {
                                    var value = values[i];
                                    if (value.Time <= trip.Start)
                                    {
                                        basis_fuel_volume = value.SmoothedValue;
                                        target_fuel_volume = value.SmoothedValue;
                                    }
                                    else if (value.Time <= trip.Stop)
                                    {
                                        target_fuel_volume = value.SmoothedValue;
                                    }
                                    else
                                    {
                                        // Same step back as in the ride scan, so the next trip can
                                        // still find a reading at or before its start.
                                        values_start_in_motion_index = i > 0 ? i - 1 : 0;
                                        break;
                                    }
                                }
                                var fill = intervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && i.FromTime >= trip.Start && i.FromTime < trip.Stop).Sum(i => i.Value);
                                var theft = intervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && i.FromTime >= trip.Start && i.FromTime < trip.Stop).Sum(i => i.Value);
                                // Trip consumption uses the same level formula as the ride, but a
                                // negative result is clamped to zero instead of becoming null.
                                consumed = basis_fuel_volume - target_fuel_volume + fill + theft;
                                if (consumed < 0)
                                    consumed = 0;
                            }
                            // NullableSum accumulates the trip values into the ride's in-motion
                            // total.
                            ride.ConsumedInMotion = EnumerableExtension.NullableSum(ride.ConsumedInMotion, consumed);
                        }
                        // Consumption in motion is capped at total consumption. When either value
                        // is null the comparison is false and nothing changes.
                        if (ride.ConsumedInMotion > ride.Consumed)
                            ride.ConsumedInMotion = ride.Consumed;
                    }

                    // The fuel operations list is built from the sensor's intervals. The callback
                    // passes each list to FillTransactions with this vehicle's id and period.
                    var operations = GetOperationsList(fuel_sensor, intervals, connection, AggregateService.Geocoder, list => FillTransactions(list, AggregateService.FuelEventsRepository, equipment.Id, fromTime, tillTime));
                    result.Operations.AddRange(operations);
                }

                // Assigned only on this path; rides may have become empty after the mileage
                // filters, and Execute then drops the vehicle.
                result.Rides = rides;
            }

            return result;
        }

        /// <summary>
        /// Pairs visits into rides in arrival order. A pending start visit waits for a terminal
        /// visit, then a ride from the start's departure to the terminal's arrival is recorded.
        /// </summary>
        private static List<Ride> GetRides(List<Visit> visits, RidesReportParameters parameters)
        {
            List<Ride> rides = new List<Ride>();

            Visit startVisit = null, terminalVisit = null;
            // Only visits to configured start or terminal zones take part. Sorting by arrival
            // gives a single chronological pass.
            foreach (var v in visits.Where(v => parameters.StartingPoints.Contains(v.ZoneId) || parameters.TerminalPoints.Contains(v.ZoneId)).OrderBy(v => v.Arrival))
            {
                // Without a pending start, terminal visits are ignored; a ride can begin only at a
                // starting point.
                if (startVisit == null)
                {
                    if (parameters.StartingPoints.Contains(v.ZoneId))
                        startVisit = v;
                }
                else
                {
                    // With circle rides disabled, a return to the pending start zone replaces the
                    // start, so the ride departs from the latest visit there, even when that zone
                    // is also a terminal point.
                    if (parameters.DisableCircleRides)
                    {
                        if (v.ZoneId == startVisit.ZoneId)
                            startVisit = v;
                        else if (parameters.TerminalPoints.Contains(v.ZoneId))
                            terminalVisit = v;
                    }
                    else
                    {
                        // With circle rides allowed, the terminal check comes first, so returning
                        // to a start zone that is also a terminal point closes a ride. Visits to
                        // other start-only zones are ignored while a start is pending.
                        if (parameters.TerminalPoints.Contains(v.ZoneId))
                            terminalVisit = v;
                        else if (v.ZoneId == startVisit.ZoneId)
                            startVisit = v;
                    }

                    // startVisit is non-null throughout this branch, so a ride is recorded as soon
                    // as a terminal visit is set. For example, visits A 8:00–8:10, A 9:00–9:20 and
                    // B at 10:00 give one ride from 9:20 to 10:00.
                    if (startVisit != null && terminalVisit != null)
                    {
                        Ride ride = new Ride()
                        {
                            StartingPointId = startVisit.ZoneId,
                            Departure = startVisit.DepartureNotNull,
                            TerminalPointId = terminalVisit.ZoneId,
                            Arrival = terminalVisit.Arrival
                        };
                        rides.Add(ride);
                        startVisit = null;
                        terminalVisit = null;

                        // A terminal zone that is also a starting point immediately opens the next
                        // ride, which allows chains such as A→B→C.
                        if (parameters.StartingPoints.Contains(v.ZoneId))
                            startVisit = v;
                    }
                }
            }

            // Duration filters work like the mileage ones: the minimum is inclusive and the
            // maximum exclusive.
            if (parameters.MinDuration != null)
                rides = rides.Where(r => r.Duration >= parameters.MinDuration.Value).ToList();

            if (parameters.MaxDuration != null)
                rides = rides.Where(r => r.Duration < parameters.MaxDuration.Value).ToList();

            return rides;
        }
    }
}
