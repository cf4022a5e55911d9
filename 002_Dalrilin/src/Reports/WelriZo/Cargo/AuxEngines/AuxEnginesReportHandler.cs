/*
 * Builds the auxiliary engine report by querying each selected ship separately and collecting the
 * results into one AuxEnginesReportData. Execute fans the ship ids out over PLINQ. Each
 * GetShipData call resolves the ship's label, opens its own PostgreSQL connection, sets the
 * session time zone and then calls a stored procedure whose rows each carry one day's readings as
 * JSON.
 */
namespace Dalrilin.Reports.WelriZo.Cargo.AuxEngines
{
    using System;
    using System.Linq;

    using Devart.Data.PostgreSql;

    using Newtonsoft.Json;

    public class AuxEnginesReportHandler : GenericReportHandler<AuxEnginesReportParameters>
    {
        public AuxEnginesReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        protected override IReportData Execute(AuxEnginesReportParameters parameters)
        {
            try
            {
                var reportData = new AuxEnginesReportData
                                 {
                                     From = parameters.Interval.GetFromTime(),
                                     Till = parameters.Interval.GetTillTime(),
                                     Ships = parameters.ShipIds
                                         .AsParallel()
                                         .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                                         .Select(id => GetShipData((int)id, parameters))
                                         .ToList()
                                 };

                return reportData;
            }
            catch (Exception ex)
            {
                // Failures inside the parallel query arrive wrapped in an AggregateException,
                // which is logged and rethrown with its stack trace intact.
                Logger.Error(ex);
                throw;
            }
        }

        private AuxEnginesReportData.ShipData GetShipData(int shipId, AuxEnginesReportParameters parameters)
        {
            var shipData = new AuxEnginesReportData.ShipData
                           {
                               ShipId = shipId,
                               Name = AggregateService.EquipmentRepository.GetById(shipId).Label
                           };

            // A fresh connection per call keeps the parallel ship queries from sharing one
            // session, which matters because the time zone below is a per-session setting.
            var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString);
            try
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // The session time zone is set to the local offset at the start of the period,
                    // minutes and daylight saving included, so timestamps from the procedure match
                    // local report times.
                    command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime())}'";
                    // Must run before the procedure on this same connection so the session time
                    // zone is in effect for its timestamps.
                    command.ExecuteNonQuery();
                }

                using (var command
                    = new PgSqlCommand("report_ship_aux_engines", connection)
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
                            // Each row must hold JSON text in aux_daily_data; a database null
                            // would fail the string cast.
                            var json = (string)reader["aux_daily_data"];
                            var data = JsonConvert.DeserializeObject<AuxEnginesReportData.AuxDailyData>(json);
                            shipData.DailyDatas.Add(data);
                        }
                    }
                }
            }
            finally
            {
                // Runs on both success and failure; if Open itself threw, the state check skips
                // Close.
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    connection.Close();
                }
            }

            return shipData;
        }
    }
}
