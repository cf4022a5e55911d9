/*
 * Builds the river group fuel-consumption report: for each chosen ship, daily rows from a stored
 * procedure are combined with fuel consumption measured from the ship's tank volume sensor.
 * Execute runs GetShipData for every ship id in parallel. Each call opens its own connection, sets
 * the session time zone, reads the daily JSON rows, then loads sensor readings over the whole span
 * of those days. For each day, measured consumption is the volume at the day's start plus
 * fillings, minus the volume at its end, plus theft intervals. Ships without a fuel volume sensor
 * keep a null FuelConsumption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Reports.WelriZo.River.GroupConsumption
{
    public class GroupConsumptionReportHandler : GenericReportHandler<GroupConsumptionReportParameters>
    {
        public GroupConsumptionReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        protected override IReportData Execute(GroupConsumptionReportParameters parameters)
        {
            try
            {
                // Failures are logged and rethrown, and exceptions from the PLINQ query arrive
                // wrapped in AggregateException. Ship order in the result is not tied to the order
                // of ShipIds.
                var data = new GroupConsumptionReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Ships = parameters.ShipIds.AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(id => GetShipData(id, parameters)).ToList()
                };
                return data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        private GroupConsumptionReportData.OperationTimeData GetShipData(long shipId,
            GroupConsumptionReportParameters parameters)
        {
            // The same ship object supplies the report id, label and registry number, and its Id
            // later filters the sensors.
            var ship = AggregateService.EquipmentRepository.GetById(shipId);
            var data = new GroupConsumptionReportData.OperationTimeData
            {
                ShipId = (int)ship.Id,
                Name = ship.Label,
                RegistryNumber = ship.VIN
            };

            // The connection stays open for both the procedure call and the volume query below, so
            // both run under the session time zone set first.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // The local offset at the start of the period is sent, minutes and daylight
                    // saving included; the stored procedure's day boundaries follow this session
                    // zone.
                    command.CommandText = string.Format("SET TIME ZONE INTERVAL '{0}'",
                        TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime()));
                    command.ExecuteNonQuery();
                }

                using (var command = new PgSqlCommand("report_river_operation_time_daily", connection)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    command.Parameters.Add("p_ship_id", PgSqlType.Int).Value = shipId;
                    command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string json = (string)reader["daily_data"];
                            var dailyData = JsonConvert.DeserializeObject<GroupConsumptionReportData.DailyData>(json);
                            data.DailyDatas.Add(dailyData);
                        }
                    }
                }

                using (var context = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorDb = new GenericRepository<SensorBase>(context);
                    // All sensors attached to the ship are loaded and one fuel volume sensor is
                    // picked from them. If none is found, sensor is null and the ?. call is
                    // skipped.
                    var sensors = sensorDb.Query(s => s.ObjectId == ship.Id).ToList();
                    var sensor = sensors.GetFuelVolumeSensor();

                    // These stay null if no volume query runs. In that case the loop below is
                    // either empty or skipped, so they are never read while null.
                    List<AnalogValue> data1 = null;
                    List<IntervalMonotonicity> detectionData = null;
                    // Min and Max throw on an empty sequence, so a ship with no daily rows skips
                    // the volume query. The span runs from the first day's start to
                    // the end of the last day.
                    if (data.DailyDatas.Any())
                        sensor?.GetVolumeData(connection, data.DailyDatas.Min(shift => shift.Date),
                            data.DailyDatas.Max(shift => shift.Date.AddDays(1)), out data1, out detectionData, null);

                    if (sensor != null)
                    {
                        foreach (var dailyData in data.DailyDatas)
                        {
                            // Volume at the start of the day is the last smoothed reading at or
                            // before midnight of Date, or null when no reading is that early.
                            double? vol1 =
                                data1
                                    .OrderBy(v => v.Time)
                                    .TakeWhile(v => v.Time <= dailyData.Date)
                                    .LastOrDefault()?
                                    .SmoothedValue;
                            // The same lookup at the next midnight gives the end-of-day volume.
                            double? vol2 = data1
                                    .OrderBy(v => v.Time)
                                    .TakeWhile(v => v.Time <= dailyData.Date.AddDays(1))
                                    .LastOrDefault()
                                    ?
                                    .SmoothedValue;

                            // Fillings and thefts count toward the day in which they start, over
                            // the half-open range from Date to Date plus one day.
                            var fil = detectionData.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling &&
                                                                i.FromTime >= dailyData.Date &&
                                                                i.FromTime < dailyData.Date.AddDays(1)).Sum(i => i.Value);

                            var the = detectionData.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft &&
                                                                i.FromTime >= dailyData.Date &&
                                                                i.FromTime < dailyData.Date.AddDays(1)).Sum(i => i.Value);

                            // With 500 at start, 200 filled, 450 at end and no theft, the day gets
                            // 500 + 200 - 450 + 0 = 250. A null start or end volume makes the
                            // result null.
                            dailyData.FuelConsumption = vol1 + fil - vol2 + the;
                        }
                    }
                }
            }

            return data;
        }
    }
}
