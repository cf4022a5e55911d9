/*
 * Produces the port tender daily report by querying PostgreSQL once per ship. Execute fans the
 * requested ship ids out over PLINQ. For each ship, GetShipData opens its own connection, sets the
 * session time zone, calls the stored procedure and deserializes each returned row's JSON into a
 * DailyData.
 */
using System;
using System.Data;
using System.Linq;
using static System.TimeZoneInfo;

using Devart.Data.PostgreSql;

using Newtonsoft.Json;

using Dalrilin.Extensions;

namespace Dalrilin.Reports.WelriZo.River.PortTenderDailyReport
{
    public class PortTenderDailyReportHandler : GenericReportHandler<PortTenderDailyReportParameters>
    {
        public PortTenderDailyReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        protected override IReportData Execute(PortTenderDailyReportParameters parameters)
        {
            try
            {
                var reportData = new PortTenderDailyReportData()
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Ships = parameters.ShipIds.AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism).
                        Select(id => GetShipData((int)id, parameters)).ToList()
                };

                return reportData;
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown; failures inside PLINQ arrive wrapped in an
                // AggregateException.
                Logger.Error(e);

                throw;
            }
        }

        private PortTenderDailyReportData.PortTenderData GetShipData(int shipId, PortTenderDailyReportParameters parameters)
        {
            // The ship's display name is its equipment label, looked up before any database query.
            var ship = new PortTenderDailyReportData.PortTenderData()
            {
                ShipId = shipId,
                Name = AggregateService.EquipmentRepository.GetById(shipId).Label
            };

            // Each ship uses a separate connection, so the parallel calls share no connection
            // state.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    // Sets the session time zone to the local offset in effect at the start of the
                    // interval, including minutes and daylight saving.
                    cmd.CommandText = $"SET TIME ZONE INTERVAL '{Local.GetUtcOffset(parameters.Interval.GetFromTime())}'";
                    // This must run on the same connection before the procedure call, because the
                    // time zone is a session setting.
                    cmd.ExecuteNonQuery();
                }
                PgSqlCommand lCommand = new PgSqlCommand("report_port_tender_single_engine_daily", connection);
                lCommand.CommandType = CommandType.StoredProcedure;
                using (var cmd = lCommand)
                {
                    cmd.Parameters.Add("p_ship_id", PgSqlType.Int).Value = shipId;
                    cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Rows are appended in the order the procedure returns them, and each
                        // holds one day's JSON in daily_data.
                        while (reader.Read())
                        {
                            var jsonString = (string)reader["daily_data"];
                            var dailyData = JsonConvert.DeserializeObject<PortTenderDailyReportData.DailyData>(jsonString);
                            ship.DailyDatas.Add(dailyData);
                        }
                    }
                }
            }
            return ship;
        }
    }
}
