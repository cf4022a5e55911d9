/*
 * Builds the parking report by calling GetUnitData for each chosen vehicle, in parallel. For each
 * vehicle it opens its own PostgreSQL connection and sets the session time zone. It then reads the
 * ignition periods from get_ignition_states and the parkings from report_about_parkings. Engine
 * hours are the overlap of the ignition periods with the report period. Parkings are kept if they
 * are long enough and pass the zone filter, and each kept one gets its idling time and a
 * reverse-geocoded address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Domain.Model;
using Devart.Data.PostgreSql;
using Dalrilin.Extensions;
using System.Data;
using Autofac.Extras.AggregateService;


namespace Dalrilin.Reports.Parkings
{
    public class ParkingReportHandler : GenericReportHandler<ParkingReportParameters>
    {
        public ParkingReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        protected override IReportData Execute(ParkingReportParameters parameters)
        {

            try
            {
                // The detailing flag only picks the output file name. The collected data is the
                // same either way.
                var result = new ParkingReportData(parameters.Detailing ? "parkings_detail" : "parkings")
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Units = parameters.UnitIds
                        .Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(vehicle => GetUnitData(vehicle, parameters))
                        .ToList()
                };

                return result;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with a bare throw, which keeps the
                // original stack trace for the caller.
                Logger.Error(ex);
                throw;
            }
        }


        private UnitData GetUnitData(Equipment equipment, ParkingReportParameters parameters)
        {



            var unitData = new UnitData { UnitId = (int)equipment.Id, Name = equipment.Name, LicensePlate = equipment.Label };
            // If ZoneIds is empty, or matches no geofence, zones stays empty and the zone filter
            // further down keeps every parking.
            var zones = new List<Geofence>();

            if (parameters.ZoneIds != null && parameters.ZoneIds.Any())
                zones = AggregateService.GeofenceRepository
                               .GetAll()
                               .Where(z => parameters.ZoneIds.Contains(z.Id))
                               .ToList();

            // Each vehicle gets its own connection, so the parallel calls from Execute share no
            // connection state.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();

                // Устанавливаем часовой пояс для сессии
                using (var cmdTz = connection.CreateCommand())
                {
                    // Sets the session to the machine's offset at the start of the period, e.g.
                    // 05:30:00 for UTC+5:30 (daylight saving included), before any timestamps are
                    // passed.
                    cmdTz.CommandText = $"SET TIME ZONE INTERVAL '{System.TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime())}'";
                    cmdTz.ExecuteNonQuery();
                }

                var shiftStart = TimeSpan.Zero;
                var shiftEnd = TimeSpan.FromDays(1);

                // With the values above, shiftEnd is one day and stays that way. The ternary adds
                // a day only when the end is not after the start.
                shiftEnd = shiftEnd > shiftStart
                                ? shiftEnd
                                : shiftEnd.Add(TimeSpan.FromDays(1));

                var ignitions = new List<Ignition>();

                using (var cmd = new PgSqlCommand("get_ignition_states", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = CommandTimeout;
                    cmd.Parameters.Add("p_unit_id", PgSqlType.Int).Value = equipment.Id;
                    cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();
                    cmd.Parameters.Add("p_shift_start_time", PgSqlType.Interval).Value = shiftStart;
                    cmd.Parameters.Add("p_shift_end_time", PgSqlType.Interval).Value = shiftEnd;

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var ignition = new Ignition();
                            ignition.Start = (DateTime)reader["p_start_time"];
                            // An ignition with no stop time is treated as still running, and is
                            // cut off at the current local time.
                            ignition.Stop = reader.GetNullableValue<DateTime?>("p_stop_time") ?? DateTime.Now;
                            ignitions.Add(ignition);
                        }
                    }
                }

                Range<DateTime> reportTimeRange = new Range<DateTime>(parameters.Interval.GetFromTime(), parameters.Interval.GetTillTime());

                // Each ignition adds only the part that falls inside the report period. For
                // example, with a period of 08:00–18:00, an ignition from 07:00–09:00 adds one
                // hour. An ignition with no overlap adds null.
                unitData.EngineHours = ignitions.Sum(ign =>
                {
                    var intersectionRange = reportTimeRange.GetIntersectionRange(ign.Range);
                    if (intersectionRange == null)
                        return default(TimeSpan?);

                    return intersectionRange.UpperBound - intersectionRange.LowerBound;
                });

                var parkings = new List<Interval>();

                using (var cmd = new PgSqlCommand("report_about_parkings", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = CommandTimeout;
                    cmd.Parameters.Add("objectId", PgSqlType.Int).Value = equipment.Id;
                    cmd.Parameters.Add("beginTime", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    cmd.Parameters.Add("endTime", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var interval = new Interval();
                            // A missing begin or end time is replaced with the report's bounds, so
                            // an open parking is measured to the end of the period.
                            interval.Beginning = reader.GetNullableValue<DateTime?>("p_begin_time") ?? parameters.Interval.GetFromTime();
                            interval.LastTime = reader.GetNullableValue<DateTime?>("p_end_time") ?? parameters.Interval.GetTillTime();
                            // End keeps the raw value, so it stays null for a parking that has not
                            // finished, even though LastTime has been filled in.
                            interval.End = reader.GetNullableValue<DateTime?>("p_end_time");
                            interval.Geometry = reader.GetGeometry("p_point");
                            parkings.Add(interval);
                        }
                    }
                }

                // The comparison is strict. With the default of 6 minutes, a parking that lasts
                // exactly 6 minutes is dropped.
                parkings.Where(i => i.Duration > parameters.Duration)
                        .Where(i =>
                        {
                            // When zones are set, InsideZone keeps parkings whose point intersects
                            // any zone, and otherwise keeps those that intersect none. Either way,
                            // a parking with no geometry is dropped.
                            if (zones.Any())
                            {
                                if (parameters.InsideZone && i.Geometry != null && zones.Any(z => z.Geometry.Intersects(i.Geometry)))
                                    return true;

                                if (!parameters.InsideZone && i.Geometry != null && !zones.Any(z => z.Geometry.Intersects(i.Geometry)))
                                    return true;

                                return false;
                            }

                            return true;


                        })
                        .ToList()
                        .ForEach(i =>
                {
                    // Idling is the engine-on time inside the parking. It adds up each ignition
                    // period's overlap with the parking's Range, the same way engine hours are
                    // computed for the whole report period.
                    i.Idling = ignitions.Sum(ign =>
                    {
                        var intersectionRange = i.Range.GetIntersectionRange(ign.Range);
                        if (intersectionRange == null)
                            return default(TimeSpan?);

                        return intersectionRange.UpperBound - intersectionRange.LowerBound;
                    });

                    // Reverse geocoding runs once for each kept parking, and the parkings are
                    // added in the order the stored procedure returned them.
                    i.Address = AggregateService.Geocoder.ReverseGeocoding(i.Geometry);
                    unitData.Intervals.Add(i);
                });



            }

            return unitData;
        }
    }
}
