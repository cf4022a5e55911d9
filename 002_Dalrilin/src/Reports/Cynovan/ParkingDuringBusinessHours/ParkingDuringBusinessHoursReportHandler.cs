/*
 * Builds a per-vehicle report of parking stops that fall inside each day's working shift. For each
 * requested vehicle, run in parallel, the code opens its own PostgreSQL connection, aligns the
 * session time zone, and loads ignition periods and parkings through stored procedures. It then
 * walks the period day by day. The shift runs from the first ignition start to the last ignition
 * stop touching that day, clamped to the day. Stops wholly inside the shift, and longer than the
 * optional minimum, are geocoded, the shift mileage is fetched, and one line is emitted per stop,
 * or one bare line when there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Domain.Service;
using System.Data;

namespace Dalrilin.Reports.Cynovan.ParkingDuringBusinessHours
{
    public class ParkingDuringBusinessHoursReportHandler : GenericReportHandler<ParkingDuringBusinessHoursReportParameters>
    {
        public ParkingDuringBusinessHoursReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        protected override IReportData Execute(ParkingDuringBusinessHoursReportParameters parameters)
        {
            try
            {
                var data = new ParkingDuringBusinessHoursReportData("parking_during_business_hours")
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Equipments = parameters.EquipmentIds.Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(equipment => GetEquipmentData(equipment, parameters))
                        .ToList()
                };

                return data;
            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack, so the caller still sees the failure.
                Logger.Error(ex);
                throw;
            }
        }

        private EquipmentData GetEquipmentData(Equipment equipment, ParkingDuringBusinessHoursReportParameters parameters)
        {
            var from = parameters.Interval.GetFromTime();
            var till = parameters.Interval.GetTillTime();
            var equipmentDatum = new EquipmentData
            {
                EquipmentId = equipment.Id, Name = equipment.Name, Label = equipment.Label
            };

            using var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString);
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                // Uses the local zone's offset at the start of the report period, including
                // minutes and daylight saving time.
                command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
                // This runs before the stored procedures on the same connection, so their
                // TIMESTAMPTZ values use this offset. A period that crosses a DST change keeps the
                // start offset for every day.
                command.ExecuteNonQuery();
            }

            var originShift = TimeSpan.Zero;
            var shiftShift = TimeSpan.FromDays(1);
            // 1 day is always greater than zero here, so the window passed below stays 0 to 1 day,
            // midnight to midnight.
            shiftShift = shiftShift > originShift ? shiftShift : shiftShift.Add(TimeSpan.FromDays(1));

            List<Ignition> ignitions = new List<Ignition>();
            using (var command = new PgSqlCommand("get_ignition_states", connection)
            {
                CommandType = CommandType.StoredProcedure,
                CommandTimeout = CommandTimeout
            })
            {
                command.Parameters.Add("p_unit_id", PgSqlType.Int).Value = equipment.Id;
                command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
                command.Parameters.Add("p_shift_start_time", PgSqlType.Interval).Value = originShift;
                command.Parameters.Add("p_shift_end_time", PgSqlType.Interval).Value = shiftShift;
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var ignition = new Ignition
                        {
                            Start = (DateTime)reader["p_start_time"],
                            Stop = reader.GetNullableValue<DateTime?>("p_stop_time") ?? DateTime.Now
                        };
                        ignitions.Add(ignition);
                    }
                }
            }

            List<Stop> stops = new List<Stop>();
            using (var command = new PgSqlCommand("report_about_parkings", connection)
            {
                CommandType = CommandType.StoredProcedure,
                CommandTimeout = CommandTimeout,
            })
            {
                command.Parameters.Add("objectId", PgSqlType.Int).Value = equipment.Id;
                command.Parameters.Add("beginTime", PgSqlType.TimeStampTZ).Value = from;
                // The parking query reaches one day past till. Open-ended stops get that same
                // bound below.
                command.Parameters.Add("endTime", PgSqlType.TimeStampTZ).Value = till.AddDays(1);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var stop = new Stop
                        {
                            Beginning = reader.GetNullableValue<DateTime?>("p_begin_time") ?? from,
                            End = reader.GetNullableValue<DateTime?>("p_end_time") ?? till.AddDays(1),
                            Geometry = reader.GetGeometry("p_point")
                        };
                        stops.Add(stop);
                    }
                }
            }

            const int start = 0;
            // Inclusive day count, with the fraction truncated. From midnight to midnight two days
            // later gives 2 + 1 = 3 iterations (t = 0, 1, 2). A span of 2.5 days also gives 3.
            foreach (var t in Enumerable.Range(start, (int) (till - from).TotalDays + 1))
            {
                var localDate = from.AddDays(t);
                var dailyData = new DailyData(localDate);
                var ignitionsForDay = ignitions
                    .Where(ignition => dailyData.DayRange.GetIntersectionRange(ignition.Range) != null)
                    .OrderBy(ignition => ignition.Start)
                    .ToList();

                var shiftStart = ignitionsForDay.FirstOrDefault()?.Start;
                // Clamps an ignition that began the previous day to this day's midnight. A null
                // start, meaning no ignitions, compares false and stays null.
                if (shiftStart < localDate)
                {
                    shiftStart = localDate;
                }

                dailyData.ShiftStart = shiftStart;

                var shiftEnd = ignitionsForDay.LastOrDefault()?.Stop;
                // Likewise caps a stop time that runs past the next midnight at that midnight.
                if (shiftEnd > localDate.AddDays(1))
                {
                    shiftEnd = localDate.AddDays(1);
                }

                dailyData.ShiftEnd = shiftEnd;

                // Stops and mileage are only computed when the day has a shift range.
                if (dailyData.ShiftRange != null)
                {
                    var filteredStops = stops
                        .Where(stop => dailyData.ShiftRange.WithinRange(stop.Beginning)
                                       && dailyData.ShiftRange.WithinRange(stop.End))
                        .Where(stop => parameters.MinDuration == null
                                       || stop.Duration > parameters.MinDuration).ToList();

                    filteredStops
                        .ForEach(stop => { stop.Address = AggregateService.Geocoder.ReverseGeocoding(stop.Geometry);});
                    dailyData.Stops.AddRange(filteredStops);
                    
                    using var mileageCommand = new PgSqlCommand("report_get_race", connection)
                    {
                        CommandType = CommandType.StoredProcedure,
                        CommandTimeout = CommandTimeout
                    };
                    mileageCommand.Parameters.Add("car_id", PgSqlType.Int).Value = equipment.Id;
                    mileageCommand.Parameters.Add("from_date", PgSqlType.TimeStampTZ).Value = shiftStart;
                    mileageCommand.Parameters.Add("to_date", PgSqlType.TimeStampTZ).Value = shiftEnd;
                    var result = mileageCommand.ExecuteScalar();
                    // The procedure may return DBNull, which is reported as 0 mileage.
                    dailyData.Mileage = result == DBNull.Value ? 0 : (double) result;
                }

                equipmentDatum.DailyDatas.Add(dailyData);

                // Each stop becomes its own line and repeats the day's shift and mileage.
                if (dailyData.Stops.Any())
                {
                    foreach (var stop in dailyData.Stops)
                    {
                        var reportLine = new ReportLine
                        {
                            Date = localDate,
                            ShiftStart = shiftStart,
                            ShiftEnd = shiftEnd,
                            Mileage = dailyData.Mileage,
                            Beginning = stop.Beginning,
                            End = stop.End,
                            Address = stop.Address
                        };
                        equipmentDatum.Lines.Add(reportLine);
                    }
                }
                else
                {
                    // A day without qualifying stops still gets one line, with Beginning, End and
                    // Address left null.
                    var reportLine = new ReportLine
                    {
                        Date = localDate,
                        ShiftStart = shiftStart,
                        ShiftEnd = shiftEnd,
                        Mileage = dailyData.Mileage
                    };
                    equipmentDatum.Lines.Add(reportLine);
                }
            }

            return equipmentDatum;
        }
    }
}
