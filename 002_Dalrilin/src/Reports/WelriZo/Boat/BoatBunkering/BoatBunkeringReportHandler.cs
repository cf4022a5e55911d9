/*
 * Builds a bunkering report from two sources for each selected ship: readings from the fuel level
 * sensor and fuel events recorded by operators. Ships are processed in parallel, and each worker
 * opens its own PostgreSQL connection and database context. For a ship with a fuel volume sensor,
 * the volume samples give the initial and final volume. Consumption intervals add up to
 * Consumption, and every other interval becomes an Operation. Each operator event in the period is
 * then matched to an operation: its volume is added to the nearest overlapping operation with
 * positive volume, or, if there is none, the event is recorded as an operation of its own.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Reports.WelriZo;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrilin.Reports.WelriZo.Boat.BoatBunkering
{
    public class BoatBunkeringReportHandler : GenericReportHandler<BoatBunkeringReportParameters>
    {
        public BoatBunkeringReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        protected override IReportData Execute(BoatBunkeringReportParameters parameters)
        {
            try
            {
                // Without AsOrdered, the PLINQ query does not keep the order of ShipIds, so Boats
                // can come back in any order. ForceParallelism makes PLINQ run in parallel even
                // where it would otherwise choose to run sequentially.
                var data = new BunkeringReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Boats = parameters.ShipIds
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(id => GetShipData((int)id, parameters))
                        .ToList()
                };

                return data;
            }
            catch (Exception ex)
            {
                // A bare throw passes the original exception and its stack trace up to the caller
                // after it has been logged.
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Получает данные о заправках и сливах по идентификатору объекта
        /// Объединяет данные созданные операторами и данные по уровню топлива
        /// </summary>
        private BunkeringReportData.BoatData GetShipData(int shipId, BoatBunkeringReportParameters parameters)
        {
            var boat = new BunkeringReportData.BoatData
            {
                BoatId = shipId,
                Name = AggregateService.EquipmentRepository.GetById(shipId).Label
            };

            // The connection is opened once and given to GetVolumeData. It stays open until the
            // matching step below has finished.
            using (var deviceConnection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                deviceConnection.Open();

                var from = parameters.Interval.GetFromTime();
                var till = parameters.Interval.GetTillTime();

                // данные по уровню топлива
                using (var sensorDb = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorRepository = new Data.Repository.GenericRepository<SensorBase>(sensorDb);
                    // ToList loads the sensors while the context is still open, because the
                    // context is disposed when its using block ends.
                    var sensors = sensorRepository.Query(s => s.ObjectId == shipId).ToList();
                    var fuelVolumeSensor = sensors.GetFuelVolumeSensor();

                    // ReSharper disable once InvertIf
                    if (fuelVolumeSensor != null)
                    {
                        List<AnalogValue> volume;
                        List<IntervalMonotonicity> monotonicities;
                        fuelVolumeSensor.GetVolumeData(deviceConnection, from, till, out volume, out monotonicities, 9);

                        boat.TankVolume = fuelVolumeSensor.TankVolume;
                        // Math.Abs turns each consumption interval into a magnitude before
                        // summing, so values of -12 and -8 give a consumption of 20.
                        boat.Consumption = monotonicities
                            .Where(ii => ii.IntervalType == IntervalMonotonicity.EIntervalType.Consumption)
                            .SumEx(ii => (double?)Math.Abs(ii.Value));

                        // First and Last would throw on an empty list. With no samples,
                        // InitialVolume and FinalVolume are simply left unset.
                        if (volume.Any())
                        {
                            boat.InitialVolume = volume.First().SmoothedValue;
                            boat.FinalVolume = volume.Last().SmoothedValue;
                        }

                        // Intervals other than consumption are taken in order of start time and
                        // stored with their sensor-measured volume. Registered is left empty here
                        // so that operator events can fill it in below.
                        foreach (var im in monotonicities.Where(ii => ii.IntervalType != IntervalMonotonicity.EIntervalType.Consumption)
                                                         .OrderBy(ii => ii.BeginTime))
                        {
                            var importOperation = new BunkeringReportData.Operation
                            {
                                TankVolume = fuelVolumeSensor.TankVolume,
                                Beginning = im.BeginTime,
                                End = im.ToTime,
                                InitialVolume = im.InitialValue,
                                FinalVolume = im.FinalValue,
                                Volume = im.Value
                            };

                            boat.Operations.Add(importOperation);
                        }
                    }
                }

                // The events are limited to this ship and sorted by time, so matching follows the
                // order in which they happened.
                var manualOperations = AggregateService.FuelEventsRepository
                                                       .GetByPeriod(from, till)
                                                       .Where(ev => ev.EquipmentId == shipId)
                                                       .OrderBy(ev => ev.Time)
                                                       .ToList();

                // сопоставляем
                foreach (var refueling in manualOperations)
                {
                    // Candidates are operations with a positive volume whose range overlaps the
                    // event's range, nearest start first. For example, with operations starting at
                    // 10:00 and 10:20 and an event at 10:15, the gaps are 900 s and 300 s, so the
                    // 10:20 operation is chosen.
                    var kit = boat.Operations.Where(op => op.Volume > 0.0 &&
                                                          op.Range.GetIntersectionRange(refueling.Range) != null)
                        .OrderBy(op => Math.Abs((op.Beginning - refueling.Time).TotalSeconds))
                        .ToList();

                    var target = kit.FirstOrDefault();

                    if (target != null)
                    {
                        // GetValueOrDefault treats an empty Registered as 0, so several events can
                        // add up on one operation: 0 + 50 = 50, then 50 + 30 = 80.
                        target.Registered = target.Registered.GetValueOrDefault() + refueling.Details.Volume;
                    }
                    else
                    {
                        // An event with no matching operation becomes a zero-length operation at
                        // its own time. Only Registered is set; there is no sensor volume.
                        target = new BunkeringReportData.Operation
                        {
                            Beginning = refueling.Time,
                            End = refueling.Time,
                            Registered = refueling.Details.Volume
                        };
                        boat.Operations.Add(target);
                    }
                }
            }

            return boat;
        }
    }
}
