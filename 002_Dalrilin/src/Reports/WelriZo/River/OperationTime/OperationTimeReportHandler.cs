/*
 * Builds the operation-time report by gathering each selected ship in parallel. For each ship it
 * opens its own connection, reads one JSON row per day from a stored procedure, and turns each row
 * into a DailyData. If the ship has a fuel volume sensor, it then loads the volume readings and
 * the filling and theft intervals once for the whole span. Each day's actual consumption is
 * computed from those.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using NLog;
using Dalrilin.Data.Repository;
using Dalrilin.Extensions;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using Dalrilin.UI.Controls;

namespace Dalrilin.Reports.WelriZo.River.OperationTime
{
    public class OperationTimeReportHandler : GenericReportHandler<OperationTimeReportParameters>
    {
        public OperationTimeReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {

        }

        protected override IReportData Execute(OperationTimeReportParameters parameters)
        {
            try
            {
                // Each id goes through GetShipData on its own thread. Without AsOrdered, the Ships
                // list need not keep the order of ShipIds.
                var data = new OperationTimeReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Ships = parameters.ShipIds.AsParallel()
                    .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                    .Select(id => GetShipData(id, parameters)).ToList()
                };

                return data;

            }
            catch (Exception e)
            {
                // Exceptions thrown inside the parallel query reach this point wrapped in an
                // AggregateException. A bare throw rethrows it with its stack trace.
                Logger.Error(e);
                throw;
            }
        }

        private OperationTimeReportData.OperationTimeData GetShipData(long shipId, OperationTimeReportParameters parameters)
        {
            var ship = AggregateService.EquipmentRepository.GetById(shipId);

            // The ship id is narrowed from long to int here, and also when passed as the Int
            // procedure parameter below.
            var data = new OperationTimeReportData.OperationTimeData
            {
                ShipId = (int)ship.Id,
                Name = ship.Label,
                RegistryNumber = ship.VIN
            };

            // The connection stays open for the procedure call and for the sensor volume query
            // below, which receives it as an argument.
            using (PgSqlConnection connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();
                
                using (var cmd = connection.CreateCommand())
                {
                    // Sets the session time zone to the local offset at the period start, minutes and
                    // daylight saving included.
                    cmd.CommandText = string.Format("SET TIME ZONE INTERVAL '{0}'", TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime()));
                    cmd.ExecuteNonQuery();
                }

                using (var command = new PgSqlCommand("report_river_operation_time_daily", connection) { CommandType = CommandType.StoredProcedure })
                {
                    command.Parameters.Add("p_ship_id", PgSqlType.Int).Value = shipId;
                    command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();

                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // The JSON keys map onto DailyData through its JsonProperty names.
                            // FuelConsumption is left for the sensor step below.
                            var json = (string)dataReader["daily_data"];
                            var daily = JsonConvert.DeserializeObject<OperationTimeReportData.DailyData>(json);
                            data.DailyDatas.Add(daily);
                        }
                    }
                }

                using (var ctx = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorsRepository = new GenericRepository<SensorBase>(ctx);

                    List<SensorBase> equipmentSensors = sensorsRepository.Query(s => s.ObjectId == ship.Id).ToList();

                    var fuelLevelSensor = equipmentSensors.GetFuelVolumeSensor();

                    List<AnalogValue> liquidLevelValues = null;
                    List<IntervalMonotonicity> intervalMonotonicities = null;

                    // The sensor query fills both out lists. They stay null when there is no
                    // sensor or no daily rows.
                    if (fuelLevelSensor != null && data.DailyDatas.Any())
                    {
                        // Skipped when there are no daily rows, since Min and Max throw on an
                        // empty DailyDatas.
                        // The range runs from the first day to the end of the last day.
                        fuelLevelSensor.GetVolumeData(connection, data.DailyDatas.Min(shift => shift.Date), data.DailyDatas.Max(shift => shift.Date.AddDays(1)), out liquidLevelValues, out intervalMonotonicities);
                    }

                    // With no daily rows the loop body never runs, so the null lists are not
                    // touched.
                    if (fuelLevelSensor != null)
                        foreach (var dailyData in data.DailyDatas)
                        {
                            // Start is the last smoothed reading at or before midnight opening the
                            // day, and end is the last one at or before the next midnight. If
                            // either is missing, FuelConsumption becomes null. Filling and theft
                            // intervals count toward the day in which they start. Example: start
                            // 500, filling 200, end 550, theft 20 gives 500 + 200 − 550 + 20 =
                            // 170.
                            var fuelLevelStart = liquidLevelValues.OrderBy(v => v.Time).TakeWhile(v => v.Time <= dailyData.Date).LastOrDefault()?.SmoothedValue;
                            var fuelLevelEnd = liquidLevelValues.OrderBy(v => v.Time).TakeWhile(v => v.Time <= dailyData.Date.AddDays(1)).LastOrDefault()?.SmoothedValue;
                            var intervalFilling = intervalMonotonicities.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && i.FromTime >= dailyData.Date && i.FromTime < dailyData.Date.AddDays(1)).Sum(i => i.Value);
                            var intervalTheft = intervalMonotonicities.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && i.FromTime >= dailyData.Date && i.FromTime < dailyData.Date.AddDays(1)).Sum(i => i.Value);
                            dailyData.FuelConsumption = fuelLevelStart + intervalFilling - fuelLevelEnd + intervalTheft;
                        }
                }
            }
            return data;
        }

    }
}
