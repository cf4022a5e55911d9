/*
 * Builds the counters report. For each requested equipment it reads the fuel-consumption sensor
 * readings, splits them into runs of closely spaced readings, and turns each run whose consumption
 * is above a threshold into a counter operation. Equipments are processed in parallel, each on its
 * own database connection. The only thing they share is the driver list that Execute loads once.
 * For each equipment, GetEquipmentData sets the session time zone, loads track positions and
 * driver bindings for the period, and uses both to give each operation its start and end
 * positions, mileage and driver. It then reverse-geocodes the start positions in one batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using Devart.Data.PostgreSql;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.Reports.Counters
{
    public class CounterReportHandler : GenericReportHandler<CounterReportParameters>
    {
        public CounterReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        /// <summary>
        /// The driver list is loaded once and the same list is handed to every parallel call, which
        /// only reads it. An equipment is left out when GetEquipmentData returns null because no
        /// sensor matched the name mask. The PLINQ query is not ordered, so the Equipments list
        /// need not follow the order of EquipmentIds.
        /// </summary>
        protected override IReportData Execute(CounterReportParameters parameters)
        {
            try
            {
                var drivers = AggregateService.DriverRepository.GetAll().ToList();

                // The repository lookups come before AsParallel and so run one after another. Only
                // GetEquipmentData runs in parallel, and ForceParallelism makes it parallel even
                // for a small number of IDs.
                var result = new CounterReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Equipments = parameters.EquipmentIds
                        .Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(equipment => GetEquipmentData(equipment, drivers, parameters))
                        .Where(data => data != null).ToList()
                };

                return result;
            }
            catch (Exception e)
            {
                // The error is logged here and then rethrown unchanged, so the caller still gets
                // the original exception and its stack trace.
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Produces the report entry for one equipment, or null when it has no fuel-consumption
        /// sensor whose name matches parameters.NameMask. It runs at the same time as other
        /// equipments, so it opens its own connection and keeps all of its working lists local.
        /// </summary>
        private EquipmentData GetEquipmentData(Equipment equipment, List<Driver> drivers, CounterReportParameters parameters)
        {
            var from = parameters.Interval.GetFromTime();
            var till = parameters.Interval.GetTillTime();
            // The end of the period is clipped to the current time, rounded down to a minute, so
            // nothing is requested for the future. The start of the period is not changed.
            till = till > DateTime.Now ? DateTime.Now.RoundDown(TimeSpan.FromMinutes(1)) : till;

            var geocoder = AggregateService.Geocoder;
            var equipmentId = equipment.Id;

            // Позиции
            var positions = new List<(DateTime time, NetTopologySuite.Geometries.Geometry position, double speed, double mileage)>();
            
            // Назначения водителя на ТС
            var driverAssignments = new List<DriverAssignmentBase>();

            var result = new EquipmentData
            {
                EquipmentId = equipmentId,
                Name = equipment.Name,
                Label = equipment.Label
            };

            // Each call gets its own connection because the time zone set below is a session
            // setting. Every later query on this connection runs under it, including the sensor
            // reads in GetDbValues.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    // Sets the session time zone to the local offset at the period start, minutes and
                    // daylight saving included.
                    command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
                    // Only one offset is used, so readings after a daylight-saving change inside
                    // the period are still shifted by the offset in force at the start.
                    command.ExecuteNonQuery();
                }

                using (var dbContext = AggregateService.DbContextFactory.GetContext(true))
                {
                    var pattern = StringExtension.WildcardToRegex(parameters.NameMask);

                    var sensorRepository = new Data.Repository.GenericRepository<SensorBase>(dbContext);
                    // The owner filter and the sensor type filter come before ToList. The
                    // case-insensitive regex match on the name runs in memory on the materialized
                    // list.
                    var sensors = sensorRepository.Query(s => s.ObjectId == equipmentId).OfType<FuelConsumptionSensor>().ToList().Where(s => Regex.IsMatch(s.Name, pattern, RegexOptions.IgnoreCase)).ToList();

                    if (sensors.Count == 0)
                    {
                        // Returning here skips the position and driver queries, and Execute then
                        // drops this equipment from the report.
                        return null;
                    }

                    // Запрашиваем позиции
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT p_dt_tm, p_point, p_speed, p_race FROM track_get_object_locations(?, ?, ?)";

                        command.Parameters.Add("p_object_id", PgSqlType.Int).Value = equipmentId;
                        command.Parameters.Add("p_from_time", PgSqlType.TimeStampTZ).Value = from;
                        command.Parameters.Add("p_to_time", PgSqlType.TimeStampTZ).Value = till;

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var time = (DateTime)reader["p_dt_tm"];
                                var point = reader.GetGeometry("p_point");
                                // Speed is read as a short and widened to double in the tuple.
                                // p_race is kept per position, and later each operation sums it as
                                // its mileage.
                                var speed = (short)reader["p_speed"];
                                var race = (double)reader["p_race"];

                                // The later TakeWhile lookups expect these rows to arrive in
                                // ascending time order.
                                positions.Add((time, point, speed, race));
                            }
                        }
                    }

                    // Driver bindings are fetched only when at least one driver exists. Otherwise
                    // driverAssignments stays empty and no operation gets a driver.
                    if (drivers.Any())
                    {
                        var command = new PgSqlCommand("get_drivers_bindings", connection)
                        {
                            CommandType = CommandType.StoredProcedure,
                            CommandTimeout = CommandTimeout
                        };

                        using (command)
                        {
                            command.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = equipmentId;
                            command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                            command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
                            // p_timeout is an argument passed to the stored procedure. It is
                            // separate from CommandTimeout, which limits the command itself.
                            command.Parameters.Add("p_timeout", PgSqlType.Interval).Value = TimeSpan.FromMinutes(3);

                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var driverId = reader.GetNullableValue<long>("driver_id");
                                    // A binding whose driver is not in the loaded list keeps its
                                    // DriverId but gets a null DriverName.
                                    var driver = drivers.FirstOrDefault(d => d.Id == driverId);
                                    var begin = reader.GetNullableValue<DateTime>("begin_time");
                                    var end = reader.GetNullableValue<DateTime?>("end_time");

                                    // An assignment with no end time is treated as lasting until
                                    // till. For example, a binding open since 08:00 in a period
                                    // ending at 18:00 gets the range 08:00 to 18:00.
                                    var item = new DriverAssignmentBase
                                    {
                                        DriverId = driverId,
                                        DriverName = driver?.FullName,
                                        Begin = begin,
                                        End = end,
                                        Range = new Range(begin, end ?? till)
                                    };

                                    driverAssignments.Add(item);
                                }
                            }
                        }
                    }

                    // Определяем счетчики
                    foreach (var sensor in sensors)
                    {
                        var sensorData = new SensorData
                        {
                            SensorId = sensor.SensorId,
                            SensorName = sensor.Name
                        };

                        // The sensor is added before its operations are worked out. A sensor with
                        // fewer than two readings, or with no qualifying run, still appears with
                        // zero count, duration, mileage and counter.
                        result.Sensors.Add(sensorData);

                        // Each inner list is one run of readings with no gap longer than
                        // allowableTimeInterval. listWithNoChange is the run currently being
                        // built.
                        var listByNoChange = new List<List<ValueBase>>();
                        List<ValueBase> listWithNoChange = null;

                        // Кол-во потраченного топлива с момента предыдущей записи
                        const int allowableTimeInterval = 132;
                        // allowableTimeInterval is in seconds. minCounter is a pulse count that is
                        // converted to litres below using the sensor's pulses per litre.
                        const double minCounter = 5;

                        // Turns cumulative readings into increments; the first value has no previous
                        // reading, so its increment is zero.
                        var values = sensor.GetDbValues(connection, from, till).SelectWithPrev((cur, prev, isFirst) => new ValueBase
                        {
                            Time = cur.Time,
                            Value = isFirst ? 0 : cur.Value - prev.Value
                        }).ToList();

                        // With fewer than two readings no run can form, so the sensor gets no
                        // operations and no geocoding call.
                        if (values.Count >= 2)
                        {
                            var timeInterval = TimeSpan.FromSeconds(allowableTimeInterval);
                            
                            // Example with readings at 0, 60, 120, 400 and 460 s: the first pairs
                            // build the run [0, 60, 120]. The 280 s jump closes that run and
                            // starts [400]. Then 460 joins it, and the step after the loop adds
                            // [400, 460].
                            for (int i = 1; i < values.Count; i++)
                            {
                                var p1 = values[i - 1];
                                var p2 = values[i];

                                // Если интервал между данными превышен, то считаем, что оборудование было выключено и закрывает предыдущий список, если он был создан
                                // начинаем новый список
                                if (p2.Time - p1.Time > timeInterval)
                                {
                                    if (listWithNoChange != null)
                                    {
                                        listByNoChange.Add(listWithNoChange);
                                    }

                                    // The new run starts with p2 alone. p2's increment spans the
                                    // whole gap, so any consumption measured across the gap is
                                    // counted in the new run.
                                    listWithNoChange = new List<ValueBase> { p2 };
                                    continue;
                                }

                                if (listWithNoChange != null)
                                {
                                    listWithNoChange.Add(p2);
                                }
                                else
                                {
                                    // This branch can only run for the first pair, because
                                    // listWithNoChange is never set back to null. It pulls in
                                    // values[0], whose increment is 0.
                                    listWithNoChange = new List<ValueBase> { p1, p2 };
                                }
                            }

                            // последний список нужно закрыть перед выходом
                            if (listWithNoChange != null)
                            {
                                listByNoChange.Add(listWithNoChange);
                            }

                            // минимальный расход топлива
                            var minValue = minCounter / sensor.NumberOfPulsesPerLiter;
                            // Example: 10 pulses per litre gives 0.5 l and 100 gives 0.05 l. Fewer
                            // than 10 pulses per litre would give more than 0.5 and is capped at
                            // 0.5. A pulse count of 0 gives infinity, which is also capped to 0.5.
                            minValue = minValue > 0.5 ? 0.5 : minValue;

                            // создаем операции по срабатываниям
                            foreach (var list in listByNoChange.Where(list => list.Sum(value => value.Value) > minValue))
                            {
                                // Only runs whose summed increment is strictly above minValue
                                // reach this point. Activated and Deactivated are the times of the
                                // first and last readings in the run.
                                var counterOperation = new CounterOperation
                                {
                                    SensorId = sensor.SensorId,
                                    SensorName = sensor.Name,
                                    Activated = list.First().Time,
                                    Deactivated = list.Last().Time,
                                    Counter = list.Sum(value => value.Value)
                                };

                                // TakeWhile stops at the first position later than the given time,
                                // so this picks the last fix at or before it. If there is none,
                                // the default tuple gives a null position.
                                counterOperation.Position = positions.TakeWhile(tuple => tuple.time <= counterOperation.Activated).LastOrDefault().position;
                                counterOperation.FinalPosition = positions.TakeWhile(tuple => tuple.time <= counterOperation.Deactivated).LastOrDefault().position;
                                // Mileage adds up p_race for every position inside the operation's
                                // Range.
                                counterOperation.Mileage = positions.Where(tuple => counterOperation.Range.WithinRange(tuple.time)).Sum(tuple => tuple.mileage);

                                // The first driver assignment that overlaps the operation is used,
                                // even when several drivers overlap it.
                                var driverBinding = driverAssignments.FirstOrDefault(it => it.Range.GetIntersectionRange(counterOperation.Range) != null);
                                if (driverBinding != null)
                                {
                                    counterOperation.DriverId = driverBinding.DriverId;
                                    counterOperation.DriverName = driverBinding.DriverName;
                                }

                                sensorData.Operations.Add(counterOperation);
                            }

                            // The start positions of all this sensor's operations, null ones
                            // included, are geocoded in one call. The results are matched back by
                            // index, so the geocoder must return one string per input, in the same
                            // order.
                            var locationStrings = geocoder.ReverseGeocoding(sensorData.Operations.Select(state => state.Position).ToArray());
                            for (var i = 0; i < sensorData.Operations.Count; i++)
                            {
                                sensorData.Operations[i].Location = locationStrings[i];
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
