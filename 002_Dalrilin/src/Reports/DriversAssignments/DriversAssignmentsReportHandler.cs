/*
 * Builds the driver-assignments report. For each selected vehicle it reads the intervals during
 * which a driver was bound to it, then adds mileage, move time, top speed, engine hours, idling
 * and fuel figures by intersecting each interval with that vehicle's movement, ignition and
 * fuel-sensor data over the same period. Execute runs the per-vehicle work in parallel, then
 * groups the flattened assignments into one schedule per vehicle and driver pair. The driver list
 * is loaded once and only read by the workers. Inside GetDriverAssignments the session time zone
 * is set before any procedure runs, and all assignments are read before the trip, ignition and
 * fuel passes fill them in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Data.PostgreSql;
using NLog;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Reports.DriversAssignments
{
    public class DriversAssignmentsReportHandler : GenericReportHandler<DriversAssignmentsReportParameters>
    {
        /// <summary>
        /// Sent to get_drivers_bindings as p_timeout; how it shapes the returned intervals is
        /// decided inside that procedure.
        /// </summary>
        private readonly TimeSpan _assignmentTimeout = TimeSpan.FromMinutes(120);

        public DriversAssignmentsReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        protected override IReportData Execute(DriversAssignmentsReportParameters parameters)
        {
            try
            {
                // Loaded once so that each parallel worker resolves driver names from memory
                // instead of querying for every row.
                var drivers = AggregateService.DriverRepository.GetAll().ToList();

                // The PLINQ query does not preserve order, so assignments from different vehicles
                // come back interleaved in no fixed sequence. ForceParallelism makes each
                // vehicle's database work run on its own worker, which is workable because each
                // call opens its own connection.
                var reportData = new DriversAssignmentsReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Assignments = parameters
                        .UnitIds
                        .Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .SelectMany(vehicle => GetDriverAssignments(vehicle, drivers, parameters))
                        .ToList()
                };
                // The key includes the names as well as the ids, but a driver's name always comes
                // from the same lookup, so this still gives one schedule per vehicle and driver
                // pair. A driver id missing from the list keeps its own group with a null name.
                reportData.Schedules = reportData
                    .Assignments
                    .GroupBy(assignment => new
                    {
                        assignment.EquipmentId,
                        assignment.EquipmentName,
                        assignment.DriverId,
                        assignment.DriverName
                    })
                    .Select(grouping => new WorkSchedule
                    {
                        DriverId = grouping.Key.DriverId,
                        DriverName = grouping.Key.DriverName,
                        EquipmentId = grouping.Key.EquipmentId,
                        EquipmentName = grouping.Key.EquipmentName,
                        Assignments = grouping.ToList()
                    })
                    .ToList();

                return reportData;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // The bare throw keeps the original stack trace after the error is logged.
                throw;
            }
        }


        private List<DriverAssignment> GetDriverAssignments(Equipment equipment, List<Driver> drivers,
            DriversAssignmentsReportParameters parameters)
        {
            // These bounds are shared by all four database calls below, so the assignments, trips,
            // ignitions and fuel data cover the same window.
            var from = parameters.Interval.GetFromTime();
            var till = parameters.Interval.GetTillTime();
            till = till < DateTime.Now ? till : DateTime.Now; // не учитывать будущие интервалы
            var result = new List<DriverAssignment>();

            // Each vehicle gets its own connection. The time-zone setting below belongs to this
            // session, so every later call must reuse this cn to see it.
            using (var cn = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                cn.Open();
                using (var cmd = cn.CreateCommand())
                {
                    // Sets the session time zone to the local offset at the period start, minutes and
                    // daylight saving included.
                    cmd.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
                    // Runs before any procedure call, so all of them work under the same offset.
                    cmd.ExecuteNonQuery();
                }

                // Each returned row is one assignment. A null end_time means the binding is still
                // open, and it is then treated as running until till.
                using (var command = new PgSqlCommand("get_drivers_bindings", cn)
                {
                    CommandType = CommandType.StoredProcedure,
                    CommandTimeout = CommandTimeout
                })
                {
                    command.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = equipment.Id;
                    command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                    command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
                    command.Parameters.Add("p_timeout", PgSqlType.Interval).Value = _assignmentTimeout;
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var driverId = (long)reader["driver_id"];
                            // A driver id not found in the preloaded list leaves DriverName null
                            // instead of failing.
                            var driver = drivers.FirstOrDefault(t => t.Id == driverId);
                            var begin = reader.GetNullableValue<DateTime>("begin_time");
                            var end = reader.GetNullableValue<DateTime?>("end_time");
                            var duration = reader.GetNullableValue<TimeSpan?>("duration");
                            // Example: begin 12:00:00.7, no end and no duration, till 14:30:00.
                            // EndNotNull becomes 14:30, and DurationNotNull is 2:29:59.3 cut to
                            // whole seconds, giving 2:29:59, because the cast to long drops the
                            // fraction.
                            var assignment = new DriverAssignment
                            {
                                EquipmentId = equipment.Id,
                                EquipmentName = equipment.ToString(),
                                DriverId = driverId,
                                DriverName = driver?.FullName,
                                Begin = begin,
                                End = end,
                                EndNotNull = end ?? till,
                                Duration = duration,
                                DurationNotNull = TimeSpan.FromSeconds((long) (duration ?? (end ?? till) - begin).TotalSeconds),
                                Range = new Range<DateTime>(begin, end ?? till)
                            };
                            result.Add(assignment);
                        }
                    }
                }

                var trips = new List<TripBase>();
                using (var cmd = new PgSqlCommand("get_movement_states", cn)
                {
                    CommandType = CommandType.StoredProcedure,
                    CommandTimeout = CommandTimeout
                })
                {
                    cmd.Parameters.Add("p_unit_id", PgSqlType.Int).Value = equipment.Id;
                    cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                    cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
                    cmd.Parameters.Add("p_shift_start_time", PgSqlType.Interval);
                    cmd.Parameters.Add("p_shift_end_time", PgSqlType.Interval);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            trips.Add(new TripBase
                            {
                                Start = (DateTime) reader["p_start_time"],
                                Stop = (DateTime) reader["p_stop_time"],
                                Mileage = reader.GetNullableValue<double?>("p_mileage") ?? 0,
                                MaxSpeed = (double) reader["p_max_speed"]
                            });
                        }
                    }
                }

                var ignitions = new List<Ignition>();
                using (var cmd = new PgSqlCommand("get_ignition_states", cn)
                {
                    CommandType = CommandType.StoredProcedure,
                    CommandTimeout = CommandTimeout
                })
                {
                    cmd.Parameters.Add("p_unit_id", PgSqlType.Int).Value = equipment.Id;
                    cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                    cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
                    cmd.Parameters.Add("p_shift_start_time", PgSqlType.Interval);
                    cmd.Parameters.Add("p_shift_end_time", PgSqlType.Interval);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ignitions.Add(new Ignition
                            {
                                Start = (DateTime) reader["p_start_time"],
                                Stop = reader.GetNullableValue<DateTime?>("p_stop_time") ?? DateTime.Now
                            });
                        }
                    }
                }

                foreach (var assignment in result)
                {
                    // A trip's full mileage is counted if it overlaps the assignment at all, with
                    // no share taken by time. Example: a 10:00–11:00 trip of 40 km and an
                    // assignment starting at 10:50 add all 40 km here.
                    assignment.Mileage = trips
                        .SumEx(trip => trip.Range.GetIntersectionRange(assignment.Range) != null ? trip.Mileage : 0) ?? 0;

                    // Unlike mileage, move time counts only the overlap. In the example above that
                    // is 10 minutes.
                    assignment.MoveTime = trips
                            .Sum(trip =>
                            {
                                var intersection = trip.Range.GetIntersectionRange(assignment.Range);
                                return intersection == null ? TimeSpan.Zero : intersection.UpperBound - intersection.LowerBound;
                            }) ?? TimeSpan.Zero;

                    assignment.MaxSpeed = trips
                        .Where(trip => trip.Range.GetIntersectionRange(assignment.Range) != null)
                        .MaxEx(trip => trip.MaxSpeed);

                    // Engine hours are the parts of each ignition-on period that fall inside the
                    // assignment.
                    assignment.EngineHours = ignitions.Sum(ignition =>
                    {
                        var intersection = ignition.Range.GetIntersectionRange(assignment.Range);
                        return intersection == null ? (TimeSpan?)null : intersection.UpperBound - intersection.LowerBound;
                    });

                    // For every trip touching the assignment, this sums the time the ignition was
                    // on during that trip and also inside the assignment, giving engine time spent
                    // while moving.
                    var moveEngineHours = trips
                        .Where(trip => trip.Range.GetIntersectionRange(assignment.Range) != null)
                        .Sum(trip => ignitions.Sum(ignition =>
                        {
                            var intersection = ignition.Range.GetIntersectionRange(trip.Range);
                            if (intersection == null)
                            {
                                return TimeSpan.Zero;
                            }

                            intersection = intersection.GetIntersectionRange(assignment.Range);
                            return intersection == null ? TimeSpan.Zero : intersection.UpperBound - intersection.LowerBound;
                        }));

                    // Idling is engine time minus moving engine time. For example, 5 h of engine
                    // time with 3 h of it during trips gives 2 h.
                    assignment.Idling = assignment.EngineHours - moveEngineHours;
                    // When the subtraction yields null while engine hours exist, all engine time
                    // is reported as idling.
                    if ((assignment.Idling == null) && (assignment.EngineHours != null))
                        assignment.Idling = assignment.EngineHours;
                }

                // Fuel data is read once for the whole period on the same connection and then
                // filtered per assignment.
                using (var context = AggregateService.DbContextFactory.GetContext(true))
                {
                    var repo = new GenericRepository<SensorBase>(context);
                    var sensors = repo.Query(s => s.ObjectId == equipment.Id).ToList();

                    var fuelSensor = sensors.GetFuelVolumeSensor();
                    var meFuelFlowMeter = sensors.GetMeFlowMeter();

                    List<AnalogValue> volumes = null;
                    List<IntervalMonotonicity> thefts = null;
                    if (fuelSensor != null)
                    {
                        // volumes and thefts stay null without a fuel-volume sensor. Every use
                        // below is guarded by the same fuelSensor check.
                        fuelSensor.GetVolumeData(cn, from, till, out volumes, out thefts);
                    }

                    foreach (var assignment in result)
                    {
                        // With a flow meter, consumption is read directly for the assignment's
                        // span, using till for an open assignment. Without one, this leaves
                        // Consumed null until the level-based estimate below.
                        assignment.Consumed = meFuelFlowMeter?.GetConsumption(cn, assignment.Begin, assignment.EndNotNull);
                        if (fuelSensor != null)
                        {
                            // The initial and final volumes are the smoothed values of the
                            // earliest and latest readings inside the assignment. If there are no
                            // readings, both are null.
                            assignment.InitialVolume = volumes
                                .Where(v => assignment.Range.WithinRange(v.Time))
                                .OrderBy(v => v.Time)
                                .FirstOrDefault()?
                                .SmoothedValue;
                            assignment.FinalVolume = volumes
                                .Where(v => assignment.Range.WithinRange(v.Time))
                                .OrderBy(v => v.Time)
                                .LastOrDefault()?
                                .SmoothedValue;
                            // Filling and theft intervals are matched by start time only, so an
                            // interval that begins before the assignment is not counted even if it
                            // ends inside it.
                            assignment.Filled = thefts.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && assignment.Range.WithinRange(i.FromTime)).Sum(i => i.Value);
                            assignment.Stolen = thefts.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && assignment.Range.WithinRange(i.FromTime)).Sum(i => i.Value);

                            if (meFuelFlowMeter == null)
                            {
                                // Estimates fuel use from the level. Example: 200 L at the start,
                                // 120 L at the end and a 50 L filling give 200 − 120 + 50 = 130 L.
                                // If either volume is null, the result is null.
                                assignment.Consumed =
                                    assignment.InitialVolume - assignment.FinalVolume + assignment.Filled + assignment.Stolen;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
