/*
 * Builds a consolidated fuel report for a set of vehicles. For each vehicle ID it loads the
 * equipment and opens a PostgreSQL connection whose session time zone is set first. Over that
 * connection it gathers the fuel level, filling intervals, digital sensor activations and, if
 * asked, stops into one ReportObject per vehicle. Each object's record times then go as one array
 * to the report_get_races procedure, whose rows set the mileage on matching records and on the
 * object. The per-vehicle objects collect in the shared Objects bag before the base class builds
 * the StiReport.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.PostgreSql;
using Stimulsoft.Report;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Data.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;

namespace Dalrilin.Reports.Deprecated
{
    public class SummaryFuelReport : ReportBase
    {
        /// <summary>
        /// Идентификатор класса отчета
        /// </summary>
        protected override string FileName => "SummaryFuelReport";

        /// <summary>
        /// Параметры отчета "Сводный отчет по расходу топлива"
        /// </summary>
        public ConsolidatedFuelParameters ReportParameters => (ConsolidatedFuelParameters)_parameters;

        /// <summary>
        /// Filled from the parallel loop in GetReport, so it must be thread-safe. A ConcurrentBag
        /// keeps no insertion order, so objects don't follow the order of IdsOfVehicles.
        /// </summary>
        public ConcurrentBag<ReportObject> Objects { get; } = new ConcurrentBag<ReportObject>();

        public SummaryFuelReport(IReportHandlerAggregateService aggregateService, ReportParametersBase parameters) : base(aggregateService, parameters)
        { }

        /// <summary>
        /// Получить отчет
        /// </summary>
        public override StiReport GetReport(string connectionString)
        {
            // Vehicles are resolved through the repository and then handled up to eight at a time.
            // ForAll blocks until every vehicle is done. A null vehicle is skipped inside
            // GetReportByTruck.
            ReportParameters.IdsOfVehicles
                .Select(id => AggregateService.EquipmentRepository.GetById(id)).AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism).WithDegreeOfParallelism(8)
                .ForAll(vehicle =>
                {
                    // Each vehicle gets its own connection because the time zone set below is a
                    // per-session setting, and GetReportByTruck runs all its queries on this
                    // connection.
                    using (var connection = new PgSqlConnection(connectionString))
                    {
                        connection.Open();

                        using (var command = connection.CreateCommand())
                        {
                            // The session time zone is set from the local offset at the start of
                            // the period, minutes and daylight saving included; timestamps
                            // returned on this connection follow that zone.
                            command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(ReportParameters.BeginTime)}'";
                            command.ExecuteNonQuery();
                        }

                        // Every vehicle is reported over the same period.
                        GetReportByTruck(connection, vehicle, ReportParameters.BeginTime, ReportParameters.EndTime);
                    }
                });

            // Reached only after ForAll has returned, so Objects already holds the result of every
            // vehicle that produced one.
            return base.GetReport(connectionString);
        }

        /// <summary>
        /// Builds one vehicle's ReportObject and adds it to Objects. Records are added in a fixed
        /// sequence: Initial and Final, then Fueling, then DigitalSensor events, then optional
        /// Stop/Motion pairs. After that the mileage lookup fills in Race.
        /// </summary>
        private void GetReportByTruck(PgSqlConnection connection, Equipment truck, DateTime fromTime, DateTime toTime)
        {
            if (truck == null)
                return;

            // Each call opens and disposes its own context, so parallel workers share no context.
            using (var context = AggregateService.DbContextFactory.GetContext())
            {
                var repository = new GenericRepository<SensorBase>(context);

                var sensors = repository.Query(s => s.ObjectId == truck.Id).ToList();

                // A vehicle without a fuel volume sensor ends here and never appears in Objects.
                var fuelUpSensor = sensors.GetFuelVolumeSensor();
                if (fuelUpSensor == null)
                    return;

                var result = new ReportObject(truck.Id, truck.Name, truck.Label);

                fuelUpSensor.GetVolumeData(connection, fromTime, toTime, out var data, out var intervals);

                result.TruckFuelData = intervals;

                // With no readings in the period, the Initial and Final records are still added,
                // with null remaining fuel.
                var firstData = data.FirstOrDefault();
                result.Records.Add(new RefrigeratorTruckRecord { RecordType = ERecordType.Initial, Time = fromTime, RemainingFuelInTheTruck = firstData?.SmoothedValue });

                var lastData = data.LastOrDefault();
                result.Records.Add(new RefrigeratorTruckRecord { RecordType = ERecordType.Final, Time = toTime, RemainingFuelInTheTruck = lastData?.SmoothedValue });

                // Every filling interval becomes a Fueling record, with the level at the
                // interval start and its volume.
                foreach (var interval in intervals.Where(f => f.IntervalType == Dalrilin.Sensors.Values.IntervalMonotonicity.EIntervalType.Filling))
                    result.Records.Add(new RefrigeratorTruckRecord { RecordType = ERecordType.Fueling, Time = interval.BeginTime, RemainingFuelInTheTruck = interval.InitialValue, VolumeOfFilling = interval.Value});

                // Only activations at or after fromTime become records.
                foreach (var digitalSensorEvent in GetDigitalSensorsData(connection, truck.Id, ReportParameters.IdsOfGroupsSensors, fromTime, toTime).Where(s => s.OnTime >= fromTime))
                {
                    // TakeWhile followed by LastOrDefault picks the latest reading at or before
                    // the event and expects data in time order. For readings at 10:00, 10:05 and
                    // 10:10 and an event at 10:07, it yields the 10:05 reading. An event before
                    // the first reading yields null.
                    var value = data.TakeWhile(v => v.Time <= digitalSensorEvent.OnTime).LastOrDefault();

                    result.Records.Add(new RefrigeratorTruckRecord { RecordType = ERecordType.DigitalSensor, Time = digitalSensorEvent.OnTime, SensorName = digitalSensorEvent.SensorName, RemainingFuelInTheTruck = value?.SmoothedValue });
                }

                // Only stops at least MinimumParkingDuration long are kept. Each adds a Stop
                // record at its start and a Motion record at its end, each with the fuel level at
                // that moment.
                if (ReportParameters.ShowParkings)
                    foreach (var stop in GetStops(connection, truck.Id, fromTime, toTime).Where(p => p.Duration >= ReportParameters.MinimumParkingDuration))
                    {
                        var value = data.TakeWhile(v => v.Time <= stop.Beginning).LastOrDefault();
                        result.Records.Add(new RefrigeratorTruckRecord { RecordType = ERecordType.Stop, Time = stop.Beginning, RemainingFuelInTheTruck = value?.SmoothedValue });

                        value = data.TakeWhile(v => v.Time <= stop.End).LastOrDefault();
                        result.Records.Add(new RefrigeratorTruckRecord { RecordType = ERecordType.Motion, Time = stop.End, RemainingFuelInTheTruck = value?.SmoothedValue });
                    }

                using (var command = new PgSqlCommand("report_get_races", connection) { CommandType = System.Data.CommandType.StoredProcedure, CommandTimeout = CommandTimeout })
                {
                    // Record times are sent in ascending order, duplicates included, as a
                    // one-dimensional timestamptz array.
                    var array = result.Records.OrderBy(e => e.Time).Select(e => (object)e.Time).ToArray();

                    command.Parameters.Add("p_object_id", PgSqlType.Int).Value = truck.Id;
                    command.Parameters.Add("p_times", PgSqlType.Array).Value = new PgSqlArray(array, PgSqlType.TimeStampTZ, 1, new[] { array.Length });

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Rows are matched to records by exact DateTime equality. Every record
                            // sharing that time gets the same race value.
                            foreach (var record in result.Records.Where(e => e.Time == (DateTime)reader["p_time"]))
                                record.Race = (double)reader["p_race"];

                            // Overwritten on each row, so the object keeps the race of the last
                            // row read. It stays null if no rows come back.
                            result.Race = (double)reader["p_race"];
                        }
                    }
                }

                Objects.Add(result);
            }
        }

        /// <summary>
        /// Коллекция событий цифровых датчиков за заданный интервал
        /// </summary>
        private List<DigitalSensorEvent> GetDigitalSensorsData(PgSqlConnection connection, long equipmentId, List<int> groupIdentifiers, DateTime from, DateTime till)
        {
            var result = new List<DigitalSensorEvent>();
            // With no groups selected the method returns at once and runs no query.
            if (groupIdentifiers.Count == 0)
                return result;

            using (var context = AggregateService.DbContextFactory.GetContext(true))
            {
                var sensorRepository = new GenericRepository<SensorBase>(context);
                var groupRepository = new GenericRepository<SensorGroup>(context);

                var sensorsList = groupRepository.Query(g => groupIdentifiers.Contains(g.GroupId)).OfType<DigitalSensorGroup>()
                    .SelectMany(g => g.DigitalSensors).Where(s => s.ObjectId == equipmentId).ToList();

                // The engine group is handled on its own: when its ID is requested, the first
                // EngineSensor of this equipment is added to the list.
                if (groupIdentifiers.Contains(DigitalSensorGroup.Engine.GroupId))
                {
                    var engineSensor = sensorRepository.Query(s => s.ObjectId == equipmentId).OfType<EngineSensor>().FirstOrDefault();
                    if (engineSensor != null)
                        sensorsList.Add(engineSensor);
                }

                // Each activation of each sensor becomes one event. Events are grouped by sensor,
                // not sorted by time.
                foreach (var digitalSensor in sensorsList)
                    foreach (var state in digitalSensor.GetStates(connection, from, till, true))
                    {
                        var digitalSensorEvent = new DigitalSensorEvent { SensorName = digitalSensor.Name, OnTime = state.Activated };

                        result.Add(digitalSensorEvent);
                    }
            }

            return result;
        }

        /// <summary>
        /// Получить стоянки ТС, без учета объекта за указанный период времени
        /// </summary>
        /// <param name="connection">Соединение с БД</param>
        /// <param name="equipmentId">Колесная техника</param>
        /// <param name="fromTime">Время начала диапазона</param>
        /// <param name="toTime">Время конца диапазона</param>
        /// <returns>Список стоянок</returns>
        private static List<StopBase> GetStops(PgSqlConnection connection, long equipmentId, DateTime fromTime, DateTime toTime)
        {
            // One StopBase per row returned by report_about_parkings.
            var beginEndTimesList = new List<StopBase>();

            using (var command = new PgSqlCommand("SELECT p_begin_time, p_end_time FROM report_about_parkings(:unitId, :fromTime, :toTime) AS parking", connection) { CommandType = System.Data.CommandType.Text, CommandTimeout = CommandTimeout })
            {
                command.Parameters.Add("unitId", PgSqlType.Int).Value = equipmentId;
                command.Parameters.Add("fromTime", PgSqlType.TimeStampTZ).Value = fromTime;
                command.Parameters.Add("toTime", PgSqlType.TimeStampTZ).Value = toTime;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A null begin or end is replaced by the range bound, so a stop still open
                        // at either edge is clipped to the period.
                        var beginEnd = new StopBase
                        {
                            Beginning = reader.GetNullableValue<DateTime?>("p_begin_time") ?? fromTime,
                            End = reader.GetNullableValue<DateTime?>("p_end_time") ?? toTime
                        };

                        beginEndTimesList.Add(beginEnd);
                    }
                }
            }

            return beginEndTimesList;
        }

        public class ReportObject
        {
            public long Id { get; }

            public string Name { get; }

            public string Label { get; }

            /// <summary>
            /// Set from report_get_races. ToString divides it by 1000 and labels it km. The average
            /// multiplies consumption by 100*1000 and divides by Race: 50 l over a Race of 200000
            /// gives 25 l/100 km. A null or zero Race makes the average null.
            /// </summary>
            public double? Race { get; set; }

            /// <summary>
            /// Расход
            /// </summary>
            public double? FuelConsumptionOfTruck => TruckFuelData.Where(p => p.IntervalType == Dalrilin.Sensors.Values.IntervalMonotonicity.EIntervalType.Consumption).SumEx(p => (double?)p.Value);

            /// <summary>
            /// Средний расход (фактический) ТС, л/100 км
            /// </summary>
            public double? AverageFuelConsumptionOfTruck => FuelConsumptionOfTruck == null || Race == null || Race == 0 ? null : FuelConsumptionOfTruck * 100 * 1000 / Race;

            /// <summary>
            /// Расход топлива заправленного, л
            /// </summary>
            public double? FuelUpVolume => TruckFuelData.Where(p => p.IntervalType == Dalrilin.Sensors.Values.IntervalMonotonicity.EIntervalType.Filling).SumEx(p => (double?)p.Value);

            /// <summary>
            /// Расход топлива слитого, л
            /// </summary>
            public double? FuelDrainVolume => TruckFuelData.Where(p => p.IntervalType == Dalrilin.Sensors.Values.IntervalMonotonicity.EIntervalType.Theft).SumEx(p => (double?)p.Value);

            /// <summary>
            /// Source for the computed consumption, filling and drain totals, each summing the
            /// intervals of one type. It is assigned once in GetReportByTruck, before any of those
            /// totals are read.
            /// </summary>
            public List<Dalrilin.Sensors.Values.IntervalMonotonicity> TruckFuelData { get; set; }

            /// <summary>
            /// Records are kept in insertion order. Only the array sent for mileage is sorted by
            /// time.
            /// </summary>
            public List<RefrigeratorTruckRecord> Records { get; } = new List<RefrigeratorTruckRecord>();

            public ReportObject(long id, string name, string label)
            {
                Id = id;
                Name = name;
                Label = label;
            }
        }

        public class RefrigeratorTruckRecord
        {
            public DateTime Time { get; set; }

            public ERecordType RecordType { get; set; }

            public string SensorName { get; set; }

            public double? Race { get; set; }

            public double? RemainingFuelInTheTruck { get; set; }

            public double? VolumeOfFilling { get; set; }

            public override string ToString()
            {
                // Race is shown divided by 1000 with a km label and fuel as whole litres. Null
                // values print as empty text.
                return $"{Time};{RecordType};{Race / 1000:0}км;{RemainingFuelInTheTruck:0}л;{VolumeOfFilling:0}л";
            }
        }

        public class DigitalSensorEvent
        {
            public string SensorName { get; set; }

            public DateTime OnTime { get; set; }
        }

        /// <summary>
        /// Kinds of record: the period's start and end, a sensor activation, the start and end of a
        /// stop, and a filling.
        /// </summary>
        public enum ERecordType
        {
            Initial,
            DigitalSensor,
            Stop,
            Motion,
            Fueling,
            Final
        }
    }

    /// <summary>
    /// Pairs a time span with a display name.
    /// </summary>
    public class IntervalDataGrouping
    {
        public TimeSpan Interval { get; set; }

        public string Name { get; set; }
    }
}
