/*
 * Builds the bunkering report: for each requested ship, in parallel, it reads fuel-volume
 * intervals from the ship's total-volume sensor whose metrics contain "м³" and turns each monotone
 * interval into a pumping operation. Execute fans out over the ship IDs and GetShipData does the
 * per-ship work. Each GetShipData call opens its own PostgreSQL connection and data context, so
 * the parallel calls share no connection. Filling operations are matched against increases from
 * the ship's crew-report analog sensor on the same date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Reports.WelriZo.Cargo.Bunkering
{
    public class BunkeringReportHandler : GenericReportHandler<BunkeringReportParameters>
    {
        public BunkeringReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        { }



        protected override IReportData Execute(BunkeringReportParameters parameters)
        {
            try
            {
                // Ships comes from a parallel Select and ToList with no AsOrdered, so its order
                // need not follow parameters.ShipIds. An exception in any ship's work surfaces
                // from PLINQ as an AggregateException, which is logged and rethrown with its stack
                // intact.
                var rep = new BunkeringReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Ships = parameters.ShipIds.AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(id => GetShipData((int) id, parameters)).ToList()
                };

                return rep;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                throw;
            }
        }

        private BunkeringReportData.ShipData GetShipData(int shipId, BunkeringReportParameters parameters)
        {
            var result = new BunkeringReportData.ShipData
            {
                ShipId = shipId,
                Name = AggregateService.EquipmentRepository.GetById(shipId).Label
            };

            // The raw connection feeds the sensors' value-reading calls, while ctx is used only to
            // look up which sensors the ship has.
            var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString);
            try
            {
                connection.Open();

                using var ctx = AggregateService.DbContextFactory.GetContext(true);
                var rep = new GenericRepository<SensorBase>(ctx);

                var fuelVolumeSensors = rep.Query(s => s.ObjectId == shipId).OfType<TotalVolumeOfFuelSensor>()
                    .ToList();

                // A sensor matches only if its first item's lowercased metrics contain "м³"; a
                // sensor with no items is skipped through the ?? false, and only the first match
                // is used.
                var m3Sensor =
                    fuelVolumeSensors.FirstOrDefault(s => s.Items.FirstOrDefault()?.Metrics.ToLower().Contains("м³") ?? false);

                var tsensor =
                    fuelVolumeSensors.FirstOrDefault(s => s.Items.FirstOrDefault()?.Metrics.ToLower().Contains("т") ?? false);
                
                var crewSensorM3 = rep.Query(s => s.ObjectId == shipId).OfType<AnalogSensor>()
                    .FirstOrDefault(s => s.AnalogSensorGroup.Name == "Отчет экипажа" && s.Metrics.ToLower().Contains("м³"));
                
                var crewSensorT = rep.Query(s => s.ObjectId == shipId).OfType<AnalogSensor>()
                    .FirstOrDefault(s => s.AnalogSensorGroup.Name == "Отчет экипажа" && s.Metrics.ToLower().Contains("т"));
                
                // Without a "м³" volume sensor no operations are added, and the ship comes back
                // with only its ID and name.
                if (m3Sensor != null)
                {
                    result.VolumeMetrics = m3Sensor.Items.FirstOrDefault()?.Metrics;
                    m3Sensor.GetVolumeData(connection, parameters.Interval.GetFromTime(), parameters.Interval.GetTillTime(), out var volumeValues, out var intervals);

                    var diffs = new List<Tuple<DateTime, double>>();
                    
                    if (crewSensorM3 != null)
                    {
                        var crewValuesM3 = crewSensorM3.GetAnalogValues(connection, parameters.Interval.GetFromTime(), parameters.Interval.GetTillTime());
                        // Walks consecutive pairs of crew readings and keeps only pairs with a
                        // positive Sign, stamped with the later reading's time. Fewer than two
                        // readings give no entries.
                        for (var i = 1; i < crewValuesM3.Count; i++)
                        {
                            var d = new Differential(crewValuesM3[i - 1], crewValuesM3[i]);
                            if (d.Sign > 0)
                            {
                                diffs.Add(new Tuple<DateTime, double>(d.AnalogValue2.Time, d.Value));
                            }
                        }
                    }
                    
                    // Non-monotone intervals are dropped, and the rest run in start order so
                    // earlier fillings pick crew values first.
                    foreach(var interval in intervals.Where(ii => ii.IntervalType != IntervalMonotonicity.EIntervalType.NonMonotone).OrderBy(ii => ii.BeginTime))
                    {
                        // Only Filling intervals get a crew value: the largest entry dated on the
                        // interval's end date, removed so it can't match again. For example, with
                        // entries 12 and 5 on that date, the first filling gets 12 and a later one
                        // gets 5.
                        Tuple<DateTime, double> crewDiff = interval.IntervalType == IntervalMonotonicity.EIntervalType.Filling ? diffs.Where(b => b.Item1.Date == interval.ToTime.Date).OrderByDescending(b => b.Item2).FirstOrDefault() : null;
                        if (crewDiff != null)
                        {
                            diffs.Remove(crewDiff);
                        }
                        var op = new BunkeringReportData.Operation
                        {
                            PumpingStarted = interval.BeginTime,
                            PumpingFinished = interval.ToTime,
                            InitialVolume = interval.InitialValue,
                            FinalVolume = interval.FinalValue,
                            VolumeQuantity = interval.Value,
                            VolumeQuantityAsPerCrewReport = crewDiff?.Item2
                        };
                        
                        result.Operations.Add(op);
                    }
                }
            }
            finally
            {
                // State is checked because Open itself may have thrown and left the connection
                // unopened.
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    connection.Close();
                }
            }

            return result;
        }
    }
}
