/*
 * Builds a speeding report: for each requested unit, a PostgreSQL stored procedure returns the
 * points where the unit exceeded the speed limit, the points of each run are joined into a line,
 * and each run becomes one or more report intervals. Execute runs the units in parallel, and
 * GetUnitData does all the work for one unit on its own connection, whose session time zone is set
 * before the procedure is called. When zones are chosen, the run's line is either cut down to the
 * parts inside those zones or has the zones cut out of it. Each vertex's Z value holds the point's
 * position in time order, which maps every cut piece back to its points. Intervals are then
 * filtered by duration and mileage, and those without a zone name get an address by reverse
 * geocoding.
 */
using Devart.Data.PostgreSql;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using ILineString = NetTopologySuite.Geometries.LineString;
using IMultiLineString = NetTopologySuite.Geometries.MultiLineString;
using NetTopologySuite.Geometries;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrilin.Reports.Speeding
{
    public class SpeedingReportHandler : GenericReportHandler<SpeedingReportParameters>
    {
        /// <summary>
        /// One row returned by the stored procedure: a point of a speeding run with its time,
        /// position, course, speed and mileage.
        /// </summary>
        private class SpeedViolation
        {
            /// <summary>
            /// Rows sharing this value are grouped into one run and become one track.
            /// </summary>
            public int IndexOfInterval { get; set; }
            public DateTime Time { get; set; }
            public IGeometry Location { get; set; }
            public short Course { get; set; }
            public double Speed { get; set; }
            public double Mileage { get; set; }
        }

        public SpeedingReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        /// <summary>
        /// Loads each requested unit and builds its data with GetUnitData, forcing PLINQ to run the
        /// units in parallel; each call opens its own connection, so units share no database
        /// session.
        /// </summary>
        protected override IReportData Execute(SpeedingReportParameters parameters)
        {
            try
            {
                var data = new SpeedingReportData()
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Units = parameters.UnitIds
                        .Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(vehicle => GetUnitData(vehicle, parameters)).ToList()
                };

                return data;
            }
            catch (Exception ex)
            {
                // A failure in any unit is logged and rethrown, so no partial report is returned;
                // exceptions raised inside the parallel query arrive here wrapped by PLINQ in an
                // AggregateException.
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the intervals for one unit: reads the speeding points, builds a track per run,
        /// splits it by zone as the parameters ask, then filters and geocodes the result.
        /// </summary>
        private UnitData GetUnitData(Equipment equipment, SpeedingReportParameters parameters)
        {
            var data = new UnitData
            {
                UnitId = (int)equipment.Id,
                Name = equipment.Name,
                LicensePlate = equipment.Label
            };

            // An empty list means no zone handling; zone ids that match no geofence also leave it
            // empty, so runs are then treated as if no zones were chosen.
            var geofences = new List<Geofence>();

            if (parameters.ZoneIds != null && parameters.ZoneIds.Any())
            {
                // All geofences are loaded and then filtered in memory by id.
                geofences = AggregateService.GeofenceRepository.GetAll()
                    .Where(z => parameters.ZoneIds.Contains(z.Id))
                    .ToList();
            }
            using (var connection = new PgSqlConnection(
                AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();

                using (var cmd = connection.CreateCommand())
                {
                    // The local offset at the start of the period is sent, minutes and daylight
                    // saving included.
                    cmd.CommandText = $@"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime())}'";
                    // The setting lives in this connection's session, so it must run before the
                    // stored procedure on the same connection; one offset covers the whole period,
                    // even if daylight saving changes inside it.
                    cmd.ExecuteNonQuery();
                }
                var speedViolations = new List<SpeedViolation>();

                using (var cmd = new PgSqlCommand(@"report_about_overspeeding", connection)
                {
                    CommandType = CommandType.StoredProcedure
                })
                {
                    cmd.Parameters.Add("car_id", PgSqlType.Int).Value = equipment.Id;
                    cmd.Parameters.Add("from_date", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    cmd.Parameters.Add("to_date", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();
                    cmd.Parameters.Add("speed_limit", PgSqlType.Int).Value = parameters.Limit;
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The casts need the exact column types (int, timestamp, smallint,
                            // double) and throw InvalidCastException otherwise; speed arrives as
                            // smallint and is widened to double.
                            var violation = new SpeedViolation()
                            {
                                IndexOfInterval = (int)reader["p_index_of_interval_speeding"],
                                Time = (DateTime)reader["p_dt_tm"],
                                Location = reader.GetGeometry("p_point"),
                                Course = (short)reader["p_course"],
                                Speed = (short)reader["p_speed"],
                                Mileage = (double)reader["p_race"]
                            };
                            speedViolations.Add(violation);
                        }
                    }
                }

                // Runs with a single point are dropped, since a line needs at least two points.
                var matrix = speedViolations
                    .GroupBy(v => v.IndexOfInterval)
                    .Where(g => g.Count() > 1);

                foreach (var intervalSpeeding in matrix)
                {
                    // Z holds each point's position in the run's time order (0, 1, 2, ...); later
                    // code reads these Z values off the vertices of cut pieces to find which
                    // points a piece covers.
                    var array = intervalSpeeding
                        .OrderBy(v => v.Time)
                        .Select((v, i) => new CoordinateZ(v.Location.Coordinate.X, v.Location.Coordinate.Y, i))
                        .ToArray();

                    var track = new LineString(array);

                    // Without zones, each run becomes one interval covering all its points.
                    if (!geofences.Any())
                    {
                        var queries = intervalSpeeding.OrderBy(v => v.Time);
                        var beginning = queries.First().Time;
                        var lastTime = queries.Last().Time;
                        // The first point's mileage is left out: for points with mileage 0, 120
                        // and 80 the interval gets 200.
                        var mileage = queries.Skip(1).Sum(v => v.Mileage);
                        var max = intervalSpeeding.Max(v => v.Speed);
                        var avg = intervalSpeeding.Average(v => v.Speed);

                        var interval = new Interval
                        {
                            Beginning = beginning,
                            LastTime = lastTime,
                            End = lastTime,
                            Mileage = mileage,
                            MaxSpeed = max,
                            AvgSpeed = avg,
                            SpeedLimit = parameters.Limit,
                            Geometry = track
                        };
                        data.Intervals.Add(interval);
                        continue;
                    }
                    // With InsideZone set, only the parts of the track inside zones are reported.
                    // A run that touches no zone matches neither this branch nor the next one, so
                    // it yields no interval.
                    if (parameters.InsideZone && geofences.Any(z => z.Geometry.Intersects(track)))
                    {
                        // One interval is created for each zone the track crosses, and it is named
                        // after that zone. Multi-line results are split into their lines; other
                        // non-line results such as points are skipped by the cast below.
                        var queries = geofences
                            .Select(z => new {zone = z, track = z.Geometry.Intersection(track)})
                            .Where(v => !v.track.IsEmpty)
                            .SelectMany(v => (v.track is IMultiLineString multi ? multi.Geometries : new[] { v.track })
                                .Select(g => new {zone = v.zone, track = g}));

                        foreach (var element in queries)
                        {
                            var queryTrack = element.track as ILineString;

                            if (queryTrack == null)
                            {
                                continue;
                            }

                            // Vertices with NaN Z carry no point index; a piece needs at least two
                            // indexed vertices to map back to points, and the rebuilt line keeps
                            // only those vertices.
                            if (queryTrack.Coordinates.Count(c => !double.IsNaN(c.Z)) <= 1)
                            {
                                continue;
                            }

                            queryTrack = new LineString(queryTrack.Coordinates.Where(c => !double.IsNaN(c.Z)).ToArray());

                            // Points are picked by the piece's Z range: start Z 2 and end Z 5 give
                            // Skip(2).Take(4), the points at positions 2 to 5.
                            var violations = intervalSpeeding.OrderBy(v => v.Time).Skip((int)queryTrack.StartPoint.Z).Take((int)queryTrack.EndPoint.Z - (int)queryTrack.StartPoint.Z + 1).ToList();

                            var beginning = violations.First().Time;
                            var lastTime = violations.Last().Time;
                            var mileage = violations.Skip(1).Sum(v => v.Mileage);
                            var max = violations.Max(v => v.Speed);
                            var avg = violations.Average(v => v.Speed);

                            // Setting the zone name as the address also keeps this interval out of
                            // reverse geocoding at the end.
                            var interval = new Interval
                            {
                                Beginning = beginning,
                                LastTime = lastTime,
                                End = lastTime,
                                Mileage = mileage,
                                MaxSpeed = max,
                                AvgSpeed = avg,
                                SpeedLimit = parameters.Limit,
                                Address = element.zone.Name,
                                Geometry = queryTrack
                            };
                            data.Intervals.Add(interval);

                        }
                        continue;
                    }

                    // Without InsideZone, the parts of the track outside every chosen zone are
                    // reported.
                    if (!parameters.InsideZone)
                    {
                        var zone = geofences
                            .FirstOrDefault(z => z.Geometry.Intersects(track));
                        // A run that touches no zone is reported whole, as in the no-zone case.
                        if (zone == null)
                        {
                            var queries = intervalSpeeding.OrderBy(v => v.Time);

                            var beginning = queries.First().Time;
                            var lastTime = queries.Last().Time;
                            var mileage = queries.Skip(1).Sum(v => v.Mileage);
                            var max = queries.Max(v => v.Speed);
                            var avg = queries.Average(v => v.Speed);

                            var interval = new Interval
                            {
                                Beginning = beginning,
                                LastTime = lastTime,
                                End = lastTime,
                                Mileage = mileage,
                                MaxSpeed = max,
                                AvgSpeed = avg,
                                SpeedLimit = parameters.Limit,
                                Geometry = track
                            };
                            data.Intervals.Add(interval);
                            continue;
                        }

                        var tracks = new List<ILineString> { track };

                        // Each pass cuts the current zone out of every piece and keeps only line
                        // pieces, rebuilt from their indexed vertices, that have at least two
                        // vertices; results that are neither lines nor multi-lines are dropped.
                        // The next zone is any one still touched by a piece, and the loop ends
                        // when no piece meets a zone.
                        do
                        {
                            tracks = tracks.Select(t => t.Difference(zone.Geometry))
                            .Where(t => !t.IsEmpty)
                            .SelectMany(t =>
                            {
                                if (t is ILineString lineTrack)
                                {
                                    var result = new LineString(lineTrack.Coordinates.Where(c => !double.IsNaN(c.Z))
                                        .ToArray());
                                    return result.Coordinates.Length > 1 ? new List<ILineString> {result} : new List<ILineString>();
                                }
                                if (t is IMultiLineString multi)
                                {
                                    return multi.Geometries.OfType<ILineString>().Select<ILineString, ILineString>(g => new LineString(g.Coordinates.Where(c => !double.IsNaN(c.Z))
                                        .ToArray())).Where(ls => ls.Coordinates.Length > 1).ToList();
                                }
                                return new List<ILineString>();
                            }).ToList();

                            zone = geofences.FirstOrDefault(z => tracks.Any(t => t.Intersects(z.Geometry)));

                        } while (zone != null);

                        // Each remaining piece is mapped back to its points by its Z range, as in
                        // the inside-zone branch, and gets no address, so it is geocoded later.
                        foreach (var intersectedTrack in tracks)
                        {
                            var queries = intervalSpeeding.OrderBy(v => v.Time).Skip((int)intersectedTrack.StartPoint.Z)
                                .Take((int)intersectedTrack.EndPoint.Z - (int)intersectedTrack.StartPoint.Z + 1).ToList();

                            var beginning = queries.First().Time;
                            var lastTime = queries.Last().Time;
                            var mileage = queries.Skip(1).Sum(v => v.Mileage);
                            var max = queries.Max(v => v.Speed);
                            var avg = queries.Average(v => v.Speed);

                            var interval = new Interval
                            {
                                Beginning = beginning,
                                LastTime = lastTime,
                                End = lastTime,
                                Mileage = mileage,
                                MaxSpeed = max,
                                AvgSpeed = avg,
                                SpeedLimit = parameters.Limit,
                                Geometry = intersectedTrack
                            };
                            data.Intervals.Add(interval);
                        }
                    }
                }
            }

            // The filters run in turn, each on the list left by the previous one, and null entries
            // pass every filter.
            if (parameters.MinDuration.HasValue)
            {
                data.Intervals = data.Intervals.Where(i => i == null || i.Duration >= parameters.MinDuration).ToList();
            }
            if (parameters.MaxDuration.HasValue)
            {
                data.Intervals = data.Intervals.Where(i => i == null || i.Duration <= parameters.MaxDuration).ToList();
            }
            if (parameters.MinMileage.HasValue)
            {
                // Mileage is divided by 1000 before comparison: mileage 2500 against MinMileage 2
                // gives 2.5, which passes.
                data.Intervals = data.Intervals.Where(i => i == null || i.Mileage / 1000 >= parameters.MinMileage).ToList();
            }
            if (parameters.MaxMileage.HasValue)
            {
                data.Intervals = data.Intervals.Where(i => i == null || i.Mileage / 1000 <= parameters.MaxMileage).ToList();
            }

            // Only intervals without a zone name reach the geocoder, which is given the interval's
            // track geometry.
            foreach (var interval in data.Intervals.Where(i => string.IsNullOrWhiteSpace(i?.Address)))
            {
                interval.Address = AggregateService.Geocoder.ReverseGeocoding(interval.Geometry);
            }

            return data;
        }
    }
}
