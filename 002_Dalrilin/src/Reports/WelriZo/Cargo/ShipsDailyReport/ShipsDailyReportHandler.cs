/*
 * Builds a per-ship daily report for a time interval by running one database query per ship in
 * parallel and collecting the results. Execute fans the ship ids out to GetShipData. GetShipData
 * resolves the ship label, opens its own PostgreSQL connection, pins the session time zone and
 * then calls a stored procedure whose rows each carry one JSON document. Each document is
 * deserialized into a daily entry and appended to that ship's list.
 */
using System;
using System.Linq;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;

namespace Dalrilin.Reports.WelriZo.Cargo.ShipsDailyReport
{
    public class ShipsDailyReportHandler : GenericReportHandler<ShipsDailyReportParameters>
    {
        public ShipsDailyReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        /// <summary>
        /// Any failure is logged and rethrown with a bare throw, which keeps the original stack
        /// trace. Errors raised inside the parallel query arrive here wrapped by PLINQ in an
        /// AggregateException.
        /// </summary>
        protected override IReportData Execute(ShipsDailyReportParameters parameters)
        {
            try
            {
                // ForceParallelism makes PLINQ run the per-ship work concurrently even for small
                // inputs. Without AsOrdered, the Ships list need not follow the order of ShipIds.
                var data = new ShipsDailyReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Ships = parameters.ShipIds
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(id => GetShipData((int)id, parameters)).ToList()
                };
                return data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        private ShipsDailyReportData.ShipData GetShipData(int shipId, ShipsDailyReportParameters parameters)
        {
            var data = new ShipsDailyReportData.ShipData
            {
                ShipId = shipId,
                Name = AggregateService.EquipmentRepository.GetById(shipId).Label
            };

            // Each call gets a fresh connection, so ships processed in parallel never share one
            // session whose time zone setting is changed below.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Sets the session to the local offset at the start of the period, minutes and
                    // daylight saving included, so day boundaries match local days.
                    command.CommandText = string.Format("SET TIME ZONE INTERVAL '{0}'",
                        TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime()));
                    command.ExecuteNonQuery();
                }

                // Runs on the same connection after the SET, so the procedure sees the session
                // offset. Rows are appended in the order the reader returns them.
                using (var command = new PgSqlCommand("report_ship_daily", connection)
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
                            var dailyData = JsonConvert.DeserializeObject<ShipsDailyReportData.DailyData>(json);
                            data.DailyDatas.Add(dailyData);
                        }
                    }
                }
            }

            return data;
        }
    }
}
