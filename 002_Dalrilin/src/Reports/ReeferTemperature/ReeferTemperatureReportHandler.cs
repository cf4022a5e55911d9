/*
 * Builds the reefer temperature report by turning each equipment's refrigeration-unit on periods
 * into rides. Equipment is processed on parallel workers, and each worker opens its own database
 * connection and picks the unit's sensors by type and name. Each ride gets its engine time, start
 * and end addresses and, when matching temperature sensors exist, samples on a fixed grid with a
 * door-open flag. The first and last unit on-times also narrow the query window used for every
 * later reading. When detailing is off, fuel consumption and fuel operations for that window are
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Reports.ReeferTemperature
{
    /// <summary>
    /// Execute runs through the generic base; all per-equipment work is delegated to
    /// GetEquipmentData.
    /// </summary>
    public class ReeferTemperatureReportHandler : GenericReportHandler<ReeferTemperatureParameters>
    {
        /// <summary>
        /// Grid step for every Sample call and every Sample record, so all series cut for one ride
        /// come out on the same grid.
        /// </summary>
        private const int SamplingInterval = 300;
        /// <summary>
        /// Passed only to the unit sensor's GetStates as its merge timeout; the door and engine
        /// sensors are read without it.
        /// </summary>
        private readonly TimeSpan _mergeTimeout = TimeSpan.FromMinutes(3);
        public ReeferTemperatureReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        /// <summary>
        /// The template name depends on Detailing. Equipment rows are fetched by id, then each
        /// GetEquipmentData call runs on a forced-parallel worker, so those calls share nothing but
        /// AggregateService.
        /// </summary>
        protected override IReportData Execute(ReeferTemperatureParameters parameters)
        {
            try
            {

                var data = new ReeferTemperatureReportData(parameters.Detailing ? "reefer_temperature_detail" : "reefer_temperature")
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Equipments = parameters.EquipmentIds
                        .Select(id=> AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(vehicle => GetEquipmentData(vehicle,parameters))
                        .ToList()
                };
                // Вывод результатов
                return data;
            }
            catch (Exception e)
            {
                // A failure inside a parallel worker reaches here wrapped by PLINQ; it is logged
                // and rethrown as is.
                Logger.Error(e);
                throw;
            }

        }

        private EquipmentData GetEquipmentData(Equipment equipment, ReeferTemperatureParameters parameters)
        {
            var fromTime = parameters.Interval.GetFromTime();
            var tillTime = parameters.Interval.GetTillTime();
            // A future end is cut to the current minute, e.g. a period ending at 23:59:59 today,
            // run at 14:37:20, ends at 14:37:00.
            tillTime = tillTime > DateTime.Now ? DateTime.Now.RoundDown(TimeSpan.FromMinutes(1)) : tillTime;

            var equipmentData = new EquipmentData
            {
                EquipmentId = equipment.Id, 
                Name = equipment.Name,
                Registration = equipment.Label
            };
            // Each call opens its own connection because calls run in parallel, and the time zone
            // set on it must not leak to other equipment.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    // The session time zone is set to the local offset at the start of the period,
                    // minutes and daylight saving included, before any query, so timestamps the
                    // sensors read on this connection line up with local report times.
                    cmd.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(fromTime)}'";
                    cmd.ExecuteNonQuery();
                }

                using (var context = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorRepo = new GenericRepository<SensorBase>(context);
                    // All of the equipment's sensors are loaded once, and the roles below are
                    // picked from that list in memory.
                    var equipmentSensors = sensorRepo.Query(s => s.ObjectId == equipment.Id).ToList();

                    // The unit and door sensors need an exact lower-case name, the temperature
                    // sensors only a name containing the phrase, and the engine sensor is picked
                    // by type alone. A missing match stays null, and every later use guards it
                    // with ?.
                    var  plcSensor = equipmentSensors.Where(s => s.Name.ToLower().Equals("установка")).OfType<DigitalSensor>().FirstOrDefault();
                    var  engineSensor = equipmentSensors.OfType<EngineSensor>().FirstOrDefault();
                    var  doorSensor = equipmentSensors.Where(s => s.Name.ToLower().Equals("дверь")).OfType<DigitalSensor>().FirstOrDefault();
                    var  setPointSensor = equipmentSensors.Where(s => s.Name.ToLower().Contains("заданная температура"))
                        .OfType<TemperatureSensor>()
                        .FirstOrDefault();
                    var  returnAirSensor = equipmentSensors.Where(s => s.Name.ToLower().Contains("возвратный воздух"))
                        .OfType<TemperatureSensor>()
                        .FirstOrDefault();
                    var  headSensor = equipmentSensors.Where(s => s.Name.ToLower().Contains("передняя часть"))
                        .OfType<TemperatureSensor>()
                        .FirstOrDefault();
                    var  tailSensor = equipmentSensors.Where(s => s.Name.ToLower().Contains("задняя часть"))
                        .OfType<TemperatureSensor>()
                        .FirstOrDefault();

                    
                    // Without a unit sensor or any on-states no rides are built, but the fuel
                    // section below still runs over the full period.
                    var plcStates = plcSensor?.GetStates(connection, fromTime, tillTime, false, _mergeTimeout);
                    if (plcStates != null && plcStates.Any())
                    {
                        // The window shrinks to span from the first activation to the last
                        // deactivation, and every later query, the fuel data included, uses this
                        // narrowed window.
                        fromTime = plcStates.Min(s => s.Activated);
                        tillTime = plcStates.Max(s => s.Deactivated);
                        var onOffStates = engineSensor?.GetStates(connection, fromTime, tillTime);
                        var doorStates = doorSensor?.GetStates(connection, fromTime, tillTime);

                        // Totals cover all unit states, including those the duration filter below
                        // drops from the ride list.
                        equipmentData.RidesDuration = plcStates.Sum(state => state.Duration);
                        equipmentData.EngineHours = onOffStates?.Sum(ign => ign.Duration);

                        var setPointValues = setPointSensor?.GetAnalogValues(connection, fromTime, tillTime)
                            .Select(v => new ValueBase(v.Time, v.SmoothedValue)).ToList();

                        // The set-point series is resampled once over the whole window, with edges
                        // rounded out to whole minutes, and is cut per ride again in
                        // GetRideValues.
                        setPointValues = setPointValues?.Sample(fromTime.RoundDown(TimeSpan.FromMinutes(1)), tillTime.RoundUp(TimeSpan.FromMinutes(1)), SamplingInterval);
                        var returnAirValues = returnAirSensor?.GetAnalogValues(connection, fromTime, tillTime)
                            .Select(v => new ValueBase(v.Time, v.SmoothedValue)).ToList();
                        var headValues = headSensor?.GetAnalogValues(connection, fromTime, tillTime)
                            .Select(v => new ValueBase(v.Time, v.SmoothedValue)).ToList();
                        var tailValues = tailSensor?.GetAnalogValues(connection, fromTime, tillTime)
                            .Select(v => new ValueBase(v.Time, v.SmoothedValue)).ToList();


                        // A null MinDuration or MaxDuration leaves that side of the filter open,
                        // and both bounds are inclusive.
                        foreach (var state in plcStates
                                     .Where(state => (parameters.MinDuration == null || state.Duration>= parameters.MinDuration.Value) &&
                                                     (parameters.MaxDuration == null || state.Duration <= parameters.MaxDuration.Value)))
                        {
                            var ride = new Ride
                            {
                                Start = state.Activated,
                                Stop = state.Deactivated,
                                Range = state.Range,
                                InitialLocation = AggregateService.Geocoder.ReverseGeocoding(state.Position),
                                FinalLocation = AggregateService.Geocoder.ReverseGeocoding(state.FinalPosition)
                            };
                            // Ride engine time adds up only the part of each engine-on range that
                            // overlaps the ride; an engine range with no overlap gives null to the
                            // sum.
                            ride.EngineHours = onOffStates?.Sum(ign =>
                            {
                                var intersectionRange = ride.Range.GetIntersectionRange(ign.Range);
                                return intersectionRange?.UpperBound - intersectionRange?.LowerBound;
                            });
                            var setPointRideValues = GetRideValues(setPointValues, ride);
                            var returnAirRideValues = GetRideValues(returnAirValues, ride);
                            var headRideValues = GetRideValues(headValues, ride);
                            var tailRideValues = GetRideValues(tailValues, ride);
                            // Set-point plus return-air samples take priority, and the front and
                            // rear series join them when present. The lists are paired by index,
                            // because GetRideValues resamples each one over the same ride bounds.
                            if (setPointRideValues != null && returnAirRideValues != null)
                            {
                                for (var i = 0; i < setPointRideValues.Count; i++)
                                {
                                    // Door is true when any door state covers the sample time, and
                                    // false when there is no door sensor.
                                    var sample = new Sample(SamplingInterval)
                                    {
                                        Time = setPointRideValues[i].Time,
                                        SetPoint = setPointRideValues[i].Value,
                                        ReturnAir = returnAirRideValues[i].Value,
                                        S1 = headRideValues?[i].Value,
                                        S2 = tailRideValues?[i].Value,
                                        Door = doorStates?.Any(status => status.Range.WithinRange(setPointRideValues[i].Time)) ?? false
                                    };


                                    ride.Samples.Add(sample);
                                }
                            }
                            else if (headRideValues != null && tailRideValues != null)
                            {
                                // Fallback when the set-point or return-air series is missing:
                                // front and rear readings only, with the same door check.
                                for (var i = 0; i < headRideValues.Count; i++)
                                {
                                    var sample = new Sample(SamplingInterval)
                                    {
                                        Time = headRideValues[i].Time,
                                        S1 = headRideValues?[i].Value,
                                        S2 = tailRideValues?[i].Value,
                                        Door = doorStates?.Any(status => status.Range.WithinRange(headRideValues[i].Time)) ?? false
                                    };
                                    ride.Samples.Add(sample);
                                }

                            }

                            // A ride is added even when neither sensor pair exists, in which case
                            // it has no samples.
                            equipmentData.Rides.Add(ride);
                        }
                    }
                    // Fuel data is only added when detailing is off.
                    if (!parameters.Detailing)
                    {
                        var fuelVolumeSensor = equipmentSensors.GetFuelVolumeSensor();
                        List<IntervalMonotonicity> intervals = null;
                        if(fuelVolumeSensor!=null)
                            fuelVolumeSensor.GetVolumeData(connection, fromTime, tillTime, out _, out intervals);
                        // Consumption is the sum of absolute values of the consumption intervals,
                        // so each drop counts as a positive amount.
                        if(fuelVolumeSensor!=null)
                            equipmentData.Consumed = intervals.Where(ii => ii.IntervalType == IntervalMonotonicity.EIntervalType.Consumption).SumEx(ii => Math.Abs(ii.Value));
                        // The callback fills each operations list with fuel events for this
                        // equipment and window.
                        var operations =
                            GetOperationsList(fuelVolumeSensor, intervals, connection, AggregateService.Geocoder,
                                list => FillTransactions(list, AggregateService.FuelEventsRepository,equipment.Id, fromTime,tillTime));
                        equipmentData.Operations.AddRange(operations);
                    }
                }
            }
            return equipmentData;
        }

        /// <summary>
        /// Returns null for a missing sensor. Otherwise it keeps the readings inside the ride,
        /// sorts them by time, and resamples them over the ride rounded out to whole minutes; a
        /// ride from 10:02:30 to 10:17:10 is sampled from 10:02 to 10:18.
        /// </summary>
        private List<ValueBase> GetRideValues(List<ValueBase> values, Ride ride)
        {
            if (values == null)
                return null;
            return values
                .Where(value => ride.Range.WithinRange(value.Time))
                .OrderBy(value => value.Time)
                .ToList()

                .Sample(ride.Start.RoundDown(TimeSpan.FromMinutes(1)), ride.Stop.RoundUp(TimeSpan.FromMinutes(1)), SamplingInterval);
        }
    }
}
