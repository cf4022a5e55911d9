/*
 * Builds the geofence visit report: for each selected vehicle, run in parallel, it reads zone
 * visits from stored procedures, filters them by duration, adds movement time, mileage and top
 * speed from the track, filters by mileage and estimates fuel used per visit. The visits are then
 * grouped by zone and vehicle, with names looked up from the repositories. GetVisits opens its own
 * connection per vehicle and sets the session time zone before any other query, so every later
 * query on that connection returns local times. Errors are logged and rethrown.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrilin.Reports.Geofences
{
    public class GeofencesReportHandler : GenericReportHandler<GeofencesReportParameters>
    {
        public GeofencesReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService) { }

        protected override IReportData Execute(GeofencesReportParameters parameters)
        {
            try
            {
                // The template name depends on Detailing. ForceParallelism makes PLINQ run
                // GetVisits for several vehicles at once. Each call opens its own connection, so
                // no connection is shared between threads. Without AsOrdered, the order of
                // vehicles in the resulting list is not fixed.
                var data = new GeofencesReportData(parameters.Detailing ? "geofences_detail" : "geofences")
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Visits = parameters.EquipmentIds.Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .SelectMany(vehicle => GetVisits(vehicle, parameters)).ToList()
                };

                // Each distinct zone and vehicle pair becomes one group. The zone name is null
                // when the geofence lookup returns nothing.
                data.GroupedData = (from visit in data.Visits
                                    group visit by new
                                    {
                                        ZoneId = visit.ZoneId,
                                        EquipmentId = visit.EquipmentId
                                    } into grouping
                                    let equipment = AggregateService.EquipmentRepository.GetById(grouping.Key.EquipmentId)
                                    select new GroupedData
                                    {
                                        ZoneId = grouping.Key.ZoneId,
                                        ZoneName = AggregateService.GeofenceRepository.GetById(grouping.Key.ZoneId)?.Name,
                                        EquipmentId = grouping.Key.EquipmentId,
                                        EquipmentModel = equipment.Name,
                                        EquipmentName = equipment.Label,
                                        Visits = grouping.ToList()
                                    }).ToList();

                return data;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // A bare throw rethrows the same exception with its original stack trace after it
                // has been logged.
                throw;
            }
        }


        /// <summary>
        /// Returns one vehicle's visits in the period after the duration and mileage filters, with
        /// MoveTime, Mileage, MaxSpeed and Consumed filled in.
        /// </summary>
        private IEnumerable<Visit> GetVisits(Equipment equipment, GeofencesReportParameters parameters)
        {
            var from = parameters.Interval.GetFromTime();
            var till = parameters.Interval.GetTillTime();

            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    // Sets the session time zone to the local offset at the start of the period,
                    // minutes and daylight saving included, so timestamps come back in local time.
                    command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
                    command.ExecuteNonQuery();
                }

                List<Visit> visits = new List<Visit>();
                // With up to five zones, get_visits runs once per zone. With more,
                // get_geofence_visits returns every zone in one call and is cut down to the
                // selected zones afterwards. For example, 3 zones means 3 calls, while 8 zones
                // means 1 call plus a filter.
                if (parameters.ZoneIds.Length <= 5)
                {
                    using (var command = new PgSqlCommand("get_visits", connection)
                    {
                        CommandType = CommandType.StoredProcedure,
                        CommandTimeout = CommandTimeout
                    })
                    {
                        command.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = equipment.Id;
                        // The zone parameter is added without a value and set on each pass at 93,
                        // so the same command is reused for every zone.
                        command.Parameters.Add("p_zone_id", PgSqlType.BigInt);
                        command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                        command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;

                        foreach (var zoneId in parameters.ZoneIds)
                        {
                            command.Parameters["p_zone_id"].Value = zoneId;
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var visit = new Visit
                                    {
                                        ZoneId = (long)reader["zone_id"],
                                        Arrival = (DateTime)reader["arrival"],
                                        Departure = reader.GetNullableValue<DateTime?>("departure"),
                                        EquipmentId = equipment.Id,
                                        EquipmentModel = equipment.Name,
                                        EquipmentName = equipment.Label
                                    };
                                    // A visit with no departure gets the end of the period as its
                                    // end, and the fuel step below uses this as the visit's end.
                                    visit.DepartureNotNull = visit.Departure ?? till;
                                    visit.ZoneName = AggregateService.GeofenceRepository.GetById((int)visit.ZoneId)?.Name;
                                    visits.Add(visit);
                                }
                            }
                        }
                    }
                }
                else
                {
                    using (var command = new PgSqlCommand("get_geofence_visits", connection)
                    {
                        CommandType = CommandType.StoredProcedure,
                        CommandTimeout = CommandTimeout
                    })
                    {
                        command.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = equipment.Id;
                        command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                        command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var visit = new Visit
                                {
                                    ZoneId = (long)reader["zone_id"],
                                    Arrival = (DateTime)reader["arrival"],
                                    Departure = reader.GetNullableValue<DateTime?>("departure"),
                                    EquipmentId = equipment.Id,
                                    EquipmentModel = equipment.Name,
                                    EquipmentName = equipment.Label
                                };
                                visit.DepartureNotNull = visit.Departure ?? till;
                                visit.ZoneName = AggregateService.GeofenceRepository.GetById((int)visit.ZoneId)?.Name;
                                visits.Add(visit);
                            }
                        }
                    }

                    // Drops visits to zones the user did not select, since the procedure returned
                    // all zones.
                    visits = visits.Where(v => parameters.ZoneIds.Contains((int)v.ZoneId)).ToList();
                }

                // Without a minimum, only visits with positive duration stay. A minimum is
                // inclusive and a maximum exclusive, so with 1 and 10 minutes a 1:00 visit stays
                // and a 10:00 visit is dropped.
                visits = parameters.MinDuration != null
                    ? visits.Where(r => r.Duration >= parameters.MinDuration.Value).ToList()
                    : visits.Where(r => r.Duration > TimeSpan.Zero).ToList();

                if (parameters.MaxDuration != null)
                {
                    visits = visits.Where(r => r.Duration < parameters.MaxDuration.Value).ToList();
                }

                // Track points are read once for the whole period and reused for every visit.
                var points = new List<(DateTime dateTime, double speed, double distance)>();

                using (var command = new PgSqlCommand("SELECT p_dt_tm, p_speed, p_race FROM track_get_object_locations(?, ?, ?)", connection)
                {
                    CommandType = CommandType.Text,
                })
                {

                    command.Parameters.Add("p_object_id", PgSqlType.Int).Value = equipment.Id;
                    command.Parameters.Add("p_from_time", PgSqlType.TimeStampTZ).Value = from;
                    command.Parameters.Add("p_to_time", PgSqlType.TimeStampTZ).Value = till;

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var dt = (DateTime)reader["p_dt_tm"];
                            // Speed is read as a short and widened to double in the tuple.
                            var speed = (short)reader["p_speed"];
                            var race = (double)reader["p_race"];
                            points.Add((dt, speed, race));
                        }
                    }
                }

                foreach (var visit in visits)
                {
                    // Trips found in the track within the visit's range give its movement time,
                    // mileage and top speed. Time and mileage fall back to zero when SumEx yields
                    // null.
                    var trips = this.GetTrips(points, visit.Range);
                    visit.MoveTime = TimeSpan.FromSeconds(trips.SumEx(t => t.Duration.TotalSeconds) ?? 0);
                    visit.Mileage = trips.SumEx(t => t.Mileage) ?? 0;
                    visit.MaxSpeed = trips.MaxEx(t => t.MaxSpeed);
                }

                // Limits are compared with Mileage divided by 1000. A Mileage of 2500 passes
                // MinMileage 2 (2.5 ≥ 2) and fails MaxMileage 2 (2.5 is not < 2).
                if (parameters.MinMileage != null)
                {
                    visits = visits.Where(r => r.Mileage / 1000 >= parameters.MinMileage.Value).ToList();
                }
                if (parameters.MaxMileage != null)
                {
                    visits = visits.Where(r => r.Mileage / 1000 < parameters.MaxMileage.Value).ToList();
                }

                using (var context = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorRepository = new GenericRepository<SensorBase>(context);

                    // Loads every sensor attached to this vehicle so the fuel sensor and flow
                    // meter can be picked from them.
                    var sensors = sensorRepository.Query(s => s.ObjectId == equipment.Id).ToList();

                    var fuelSensor = sensors.GetFuelVolumeSensor();
                    // When both are present, the flow meter is used first (see 221) and the level
                    // sensor is ignored.
                    var meFlowMeter = sensors.GetMeFlowMeter();

                    List<AnalogValue> analogValues = null;
                    List<IntervalMonotonicity> intervals = null;
                    // analogValues and intervals are filled only here and stay null otherwise. The
                    // level branch below runs only when fuelSensor is set.
                    if (fuelSensor != null)
                        fuelSensor.GetVolumeData(connection, from, till, out analogValues, out intervals);
                    // Flow-meter readings are cumulative, so each value is turned into the
                    // difference from the previous one. The first reading counts as zero.
                    var meValues = meFlowMeter?.GetDbValues(connection, from, till).SelectWithPrev((cur, prev, isFirst) => new ValueBase { Time = cur.Time, Value = isFirst ? 0 : (cur.Value - prev.Value) }).ToList();

                    // start carries over between visits, which are walked in arrival order, so the
                    // readings are not rescanned from index zero each time. This relies on
                    // analogValues being in time order.
                    var start = 0;
                    foreach (var visit in visits.OrderBy(v => v.Arrival))
                    {
                        double? value = null;
                        if (meFlowMeter != null)
                        {
                            // Sums the flow differences whose time falls in [Arrival,
                            // DepartureNotNull). If no reading falls inside, the sum is 0.
                            value = meValues?.Where(v => v.Time >= visit.Arrival && v.Time < visit.DepartureNotNull).Sum(v => v.Value);
                        }
                        else if (fuelSensor != null && visit.Mileage > 1000 && visit.Duration > TimeSpan.FromMinutes(20))
                        {
                            // Reached only for visits longer than 20 minutes with Mileage over
                            // 1000. Other visits without a flow meter keep Consumed null.
                            double? levelIn = null, levelOut = null;
                            for (var i = start; i < analogValues.Count; i++)
                            {
                                var analogValue = analogValues[i];
                                // Readings at or before arrival set both levels, and later
                                // readings up to departure move only the exit level. For readings
                                // 9:55=50, 10:10=48 and 10:40=45, with a visit from 10:00 to
                                // 10:30, levelIn is 50 and levelOut is 48. The scan stops at
                                // 10:40, and start points at 9:55.
                                if (analogValue.Time <= visit.Arrival)
                                {
                                    levelIn = analogValue.SmoothedValue;
                                    levelOut = analogValue.SmoothedValue;
                                    start = i;
                                }
                                else if (analogValue.Time <= visit.DepartureNotNull)
                                {
                                    levelOut = analogValue.SmoothedValue;
                                }
                                else
                                {
                                    // The scan resumes at the last reading at or before this
                                    // arrival, so the next visit can still pick up its own.
                                    break;
                                }
                            }

                            // Only fill and theft intervals that begin inside the visit are
                            // counted.
                            var fillingLevel = intervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && i.FromTime >= visit.Arrival && i.FromTime < visit.DepartureNotNull).Sum(i => i.Value);
                            var theftLevel = intervals.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && i.FromTime >= visit.Arrival && i.FromTime < visit.DepartureNotNull).Sum(i => i.Value);
                            // Uses level in + filled − level out + stolen. For example, 50 + 20 −
                            // 60 + 0 = 10. If no reading precedes the arrival, levelIn stays null
                            // and so does the result. A negative result is also stored as null.
                            value = levelIn + fillingLevel - levelOut;
                            value += theftLevel;
                            if (value < 0) value = null;
                        }
                        visit.Consumed = value;
                    }
                    // The list keeps its filter order; OrderBy only sets the order in which fuel
                    // is worked out.
                    return visits;
                }
            }
        }
    }
}
