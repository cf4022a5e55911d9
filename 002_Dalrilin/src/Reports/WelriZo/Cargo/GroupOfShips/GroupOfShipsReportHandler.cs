/*
 * Builds a multi-ship report. Execute hands the selected ship IDs to parallel workers and collects
 * one ShipData per ship, together with the period bounds. GetShipData opens its own PostgreSQL
 * connection for each ship and sets the session time zone. It then reads per-day JSON rows from a
 * stored procedure. On the same open connection it computes LLS fuel consumption from the ship's
 * total fuel volume sensor. Workers share no connection or data context, and a finally block
 * closes the connection.
 */
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Dalrilin.Data.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrilin.Reports.WelriZo.Cargo.GroupOfShips
{
    /// <summary>
    /// Класс построения ежедечасного отчета
    /// </summary>
    public class GroupOfShipsReportHandler : GenericReportHandler<GroupOfShipsReportParameters>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public GroupOfShipsReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        /// <summary>
        /// Выполнение построения
        /// </summary>
        protected override IReportData Execute(GroupOfShipsReportParameters parameters)
        {
            try
            {
                // ForceParallelism makes PLINQ run GetShipData concurrently even for a short ID
                // list; without AsOrdered, the order of the Ships list is not guaranteed to follow
                // ShipIds.
                var data = new GroupOfShipsReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Ships = parameters.ShipIds
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(id => GetShipData((int)id, parameters))
                        .ToList()
                };

                return data;
            }
            catch (Exception e)
            {
                // PLINQ wraps a failure inside a worker in an AggregateException before it reaches
                // here; it is logged, and the bare throw keeps the original stack trace.
                Logger.Error(e);

                throw;
            }
        }

        private GroupOfShipsReportData.ShipData GetShipData(int shipId, GroupOfShipsReportParameters parameters)
        {
            var shipData = new GroupOfShipsReportData.ShipData
            {
                ShipId = shipId,
                Name = AggregateService.EquipmentRepository.GetById(shipId).Label
            };
            // Each call gets its own connection, so parallel workers never share one; the finally
            // block closes it only if its state is Open.
            var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString);
            try
            {
                connection.Open();

                using (var cmd = connection.CreateCommand())
                {
                    // Sets the session time zone to the local offset at the period start, minutes and
                    // daylight saving included.
                    cmd.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime())}'";
                    // This runs on the same connection before the stored procedure, so the
                    // procedure works in that session zone; an offset of three hours renders as
                    // INTERVAL '03:00:00'.
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = new PgSqlCommand("report_ship_daily", connection)
                {
                    CommandType = CommandType.StoredProcedure
                })
                {
                    cmd.Parameters.Add("p_ship_id", PgSqlType.Int).Value = shipId;
                    cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();

                    // Each row carries one JSON object in daily_data, and rows are deserialized
                    // and appended to DailyDatas in the order the procedure returns them.
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var jsonDaily = (string)reader["daily_data"];
                            var daily = JsonConvert.DeserializeObject<GroupOfShipsReportData.DailyData>(jsonDaily);
                            shipData.DailyDatas.Add(daily);
                        }
                    }
                }

                using (var context = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorRepository = new GenericRepository<SensorBase>(context);
                    var totalVolumeSensors = sensorRepository.Query(s => s.ObjectId == shipId).OfType<TotalVolumeOfFuelSensor>().ToList();

                    // If the ship has exactly one total-volume sensor, it is used. With several,
                    // the first one whose first item's lowercased Metrics contains "м³" wins, and
                    // sensors with no items are skipped by the ?? false. With no sensor or no
                    // match, FuelConsumptionByLLS keeps its default.
                    TotalVolumeOfFuelSensor totalVolumeSensor = null;
                    if (totalVolumeSensors.Count == 1)
                    {
                        totalVolumeSensor = totalVolumeSensors[0];
                    }
                    else if (totalVolumeSensors.Count > 1)
                    {
                        totalVolumeSensor = totalVolumeSensors.FirstOrDefault(s => s.Items.FirstOrDefault()?.Metrics.ToLower().Contains("м³") ?? false);
                    }

                    if (totalVolumeSensor != null)
                    {
                        // The still-open connection is reused. The end moves to midnight after the
                        // Till day, so a Till of 15:30 becomes 00:00 of the next day, while the
                        // start keeps its time of day.
                        totalVolumeSensor.GetVolumeData(
                            connection,
                            parameters.Interval.GetFromTime(),
                            parameters.Interval.GetTillTime().Date.AddDays(1),
                            out List<AnalogValue> analogs,
                            out List<IntervalMonotonicity> intervalMonotonics);

                        // Only consumption intervals are summed, then the sign is flipped and the
                        // sum scaled by 1000, so a sum of -0.25 gives 250. A null sum stays null
                        // through the multiplication.
                        shipData.FuelConsumptionByLLS = intervalMonotonics
                            .Where(period => period.IntervalType == IntervalMonotonicity.EIntervalType.Consumption)
                            .SumEx(period => (double?)period.Value) * -1000;
                    }
                }
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }

            return shipData;
        }
    }
}
