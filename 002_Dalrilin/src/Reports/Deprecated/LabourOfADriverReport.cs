/*
 * Builds a per-driver labour report. For each driver id in the base class's object list, it opens
 * a separate PostgreSQL connection on a parallel worker and sets the session time zone. It then
 * fills a ReportObject with one row per result of the report_labour_of_a_driver procedure for
 * every vehicle assigned to that driver, or with one empty row per day when the driver has none.
 * When all workers finish, the base class loads the template and binds this instance, so the
 * rendered report reads Objects and the nighttime bounds.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Stimulsoft.Report;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.Deprecated
{
    public class LabourOfADriverReport : ReportBase
    {
        #region Public properties

        /// <summary>
        /// Resolved by the base class to report_templates/LabourOfADriver.mrt.
        /// </summary>
        protected override string FileName => "LabourOfADriver";

        /// <summary>
        /// Read from the application's record settings on every access and passed as text to the
        /// procedure; NighttimeEnd below is used the same way.
        /// </summary>
        public string NighttimeBegin => DalrilinApplicationContext.Instance.RecordSettings.NighttimeBegin;

        public string NighttimeEnd => DalrilinApplicationContext.Instance.RecordSettings.NighttimeEnd;

        /// <summary>
        /// Filled concurrently by the parallel workers, hence a thread-safe bag; its enumeration
        /// order does not follow the order of the driver ids.
        /// </summary>
        public ConcurrentBag<ReportObject> Objects { get; set; } = new ConcurrentBag<ReportObject>();
        #endregion // Public properties

        #region Constructor
        public LabourOfADriverReport(IReportHandlerAggregateService aggregateService, List<int> drivers, DateTime from, DateTime till)
            : base(aggregateService, drivers, from, till)
        { }
        #endregion // Constructor

        #region Public methods
        public override StiReport GetReport(string connectionString)
        {
            // Drivers are loaded from the repository, then processed on up to eight threads;
            // ForAll blocks until every driver is done, so base.GetReport only sees the finished
            // Objects.
            _objects.Select(driverId => AggregateService.DriverRepository.GetById(driverId))
                    .AsParallel()
                    .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                    .WithDegreeOfParallelism(8)
                    .ForAll(driver =>
                    {
                        // Each worker opens its own connection, so no connection or command is
                        // shared between threads.
                        using (var conn = new PgSqlConnection(connectionString))
                        {
                            conn.Open();
                            using (var command = conn.CreateCommand())
                            {
                                // The offset is taken at the start of the period, so the whole
                                // session uses the offset of that first moment; an offset of three
                                // hours gives INTERVAL '03:00:00'.
                                command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(_from)}'";
                                command.ExecuteNonQuery();
                            }
                            GetReportByDriver(conn, driver);
                        }
                    });

            return base.GetReport(connectionString);
        }
        #endregion // Public methods

        #region Private methods
        private void GetReportByDriver(PgSqlConnection connection, Driver driver)
        {
            using (var command = new PgSqlCommand("report_labour_of_a_driver", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandTimeout = CommandTimeout;

                // Added without a value; it is set per vehicle below so one command serves all of
                // the driver's vehicles.
                command.Parameters.Add("car_id", PgSqlType.Int);
                command.Parameters.Add("from_date", PgSqlType.TimeStampTZ).Value = _from;
                command.Parameters.Add("to_date", PgSqlType.TimeStampTZ).Value = _till;
                command.Parameters.Add("nighttime_begin", PgSqlType.Text).Value = NighttimeBegin;
                command.Parameters.Add("nighttime_end", PgSqlType.Text).Value = NighttimeEnd;

                ReportObject reportObject = new ReportObject(driver.Surname, driver.FirstName, driver.Patronymic);
                // The driver's object is added before any query runs, so the driver appears in the
                // report even when no rows come back.
                Objects.Add(reportObject);

                // All equipment is fetched and filtered in memory to the vehicles whose DriverId
                // matches this driver.
                var vehicles = AggregateService.EquipmentRepository.GetAll().Where(equipment => equipment.DriverId == driver.Id).ToArray();

                if (vehicles.Length > 0)
                {
                    foreach (var vehicle in vehicles)
                    {
                        command.Parameters["car_id"].Value = vehicle.Id;
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                ReportPeriod periodRow = new ReportPeriod(vehicle.Id, vehicle.Name, vehicle.Label)
                                {
                                    Date = (DateTime)reader["p_period_time"],
                                    WorkBeginning = reader.GetNullableValue<DateTime?>("p_work_beginning"),
                                    WorkTermination = reader.GetNullableValue<DateTime?>("p_work_termination"),
                                    DayRace = (double)reader["p_day_race"],
                                    NightRace = (double)reader["p_night_race"],
                                };
                                // Rows accumulate vehicle by vehicle, in the order the procedure
                                // returns them.
                                reportObject.Rows.Add(periodRow);
                            }
                        }
                    }
                    // Leaving here means the placeholder rows below are only made for a driver
                    // with no vehicle.
                    return;
                }

                // Если еще нет сведений о транспортном средстве водителя - заполняем пустыми строками по дням.
                for (DateTime date = _from; ; date = date.Date.AddDays(1))
                {
                    // The first row starts at the exact start time and later rows at midnight.
                    // With a start at 10:00 on day 1 and an end at 12:00 on day 3, rows are made
                    // for day 1 at 10:00, day 2 and day 3, and the loop stops once the next
                    // midnight reaches the end.
                    DateTime next_day = date.Date.AddDays(1);
                    bool exit = false;
                    if (next_day >= _till)
                    {
                        next_day = _till;
                        exit = true;
                    }

                    // The date-only constructor leaves the vehicle fields and figures empty, so
                    // the row shows only its date.
                    ReportPeriod periodRow = new ReportPeriod(date);
                    reportObject.Rows.Add(periodRow);

                    if (exit) break;
                }
            }
        }
        #endregion // Private methods

        #region Data classes
        /// <summary>
        /// One driver's section of the report: the name parts, the period rows and their totals.
        /// </summary>
        public class ReportObject
        {
            public string Surname { get; }

            public string FirstName { get; }

            public string Patronymic { get; }

            /// <summary>
            /// Each part is trimmed and the joined result is trimmed again, so an empty patronymic
            /// leaves no trailing space.
            /// </summary>
            public string FullName => $"{Surname.Trim()} {FirstName.Trim()} {Patronymic.Trim()}".Trim();

            /// <summary>
            /// Totals are computed on every read from the current Rows through the SumEx extension;
            /// NightRace below works the same way.
            /// </summary>
            public double? DayRace => Rows.SumEx(p => p.DayRace);

            public double? NightRace => Rows.SumEx(p => p.NightRace);

            public List<ReportPeriod> Rows { get; } = new List<ReportPeriod>();

            public ReportObject(string surname, string firstName, string patronymic)
            {
                Surname = surname;
                FirstName = firstName;
                Patronymic = patronymic;
            }
        }

        public class ReportPeriod
        {
            public DateTime Date { get; set; }

            public long Id { get; }

            public string Name { get; }

            public string Label { get; }

            public DateTime? WorkBeginning { get; set; }

            public DateTime? WorkTermination { get; set; }

            public double? DayRace { get; set; }

            public double? NightRace { get; set; }

            /// <summary>
            /// Used for rows read from the procedure; Date and the figures are set through the
            /// object initializer.
            /// </summary>
            public ReportPeriod(long id, string name, string label)
            {
                Id = id;
                Name = name;
                Label = label;
            }

            public ReportPeriod(DateTime date)
            {
                Date = date;
            }
        }
        #endregion // Data classes
    }
}
