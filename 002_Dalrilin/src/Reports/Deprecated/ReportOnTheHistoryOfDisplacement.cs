/*
 * Builds the movement history report. For each vehicle id it opens its own PostgreSQL connection
 * on a parallel worker, reads parking, moving and no-data periods from the
 * report_on_the_history_of_displacement procedure, and reverse-geocodes the point of every period.
 * When a map control is supplied, it also draws the vehicle's track on the shared map and stores a
 * snapshot image. Besides Objects, the map control is the only state the workers share, so its use
 * is serialized by a lock and its UI calls are marshalled with Control.Invoke. Once every vehicle
 * is done, the base class renders the template bound to this instance.
 */
using Devart.Data.PostgreSql;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using NetTopologySuite.Geometries;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Layers.Track;
using Stimulsoft.Report;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalrilin.Reports.Deprecated
{
    public class ReportOnTheHistoryOfDisplacement : ReportBase
    {
        #region Properties
        protected override string FileName => nameof(ReportOnTheHistoryOfDisplacement);

        /// <summary>
        /// Appended to from several workers at once; its order does not follow the order of the
        /// ids.
        /// </summary>
        public ConcurrentBag<ReportObject> Objects { get; } = new ConcurrentBag<ReportObject>();

        private TimeSpan _minDurationOfParking;

        private TimeSpan _intervalDataGrouping;

        private IMapControl _mapControl;
        #endregion // Properties

        #region Private fileds
        /// <summary>
        /// Guards the shared map control so that only one worker at a time adds its layer, moves
        /// the view, takes the bitmap and removes the layer.
        /// </summary>
        private object _sync = new object();
        #endregion // Private fileds

        #region Constructor
        public ReportOnTheHistoryOfDisplacement(IReportHandlerAggregateService aggregateService, List<int> objects, DateTime from, DateTime till, TimeSpan intervalDataGrouping, TimeSpan minDurationOfParking, IMapControl mapControl)
            : base(aggregateService, objects, from, till)
        {
            _minDurationOfParking = minDurationOfParking;

            _intervalDataGrouping = intervalDataGrouping;

            _mapControl = mapControl;
        }
        #endregion // Constructor

        #region Public methods
        public override StiReport GetReport(string connectionString)
        {
            // Runs synchronously on the control's UI thread before any worker starts; with no map
            // control nothing is resized and no map images are made.
            _mapControl?.Control.Invoke((MethodInvoker)delegate { _mapControl.Control.Size = new Size(800, 800); });

            // Vehicles are loaded, then processed on up to eight threads; ForAll returns only
            // after all of them are done, so base.GetReport sees complete data.
            _objects.Select(id => AggregateService.EquipmentRepository.GetById(id))
                    .AsParallel()
                    .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                    .WithDegreeOfParallelism(8)
                    .ForAll(vehicle =>
                    {
                        using (var conn = new PgSqlConnection(connectionString))
                        {
                            conn.Open();
                            using (var command = conn.CreateCommand())
                            {
                                // The session time zone is set to the local offset at the start
                                // of the period, minutes and daylight saving included.
                                command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(_from)}'";
                                command.ExecuteNonQuery();
                            }
                            Exec(conn, vehicle);
                        }
                    });

            return base.GetReport(connectionString);
        }
        #endregion // Public methods

        #region Private methods

        private void Exec(PgSqlConnection connection, Equipment equipment)
        {
            // Added before the query so that a vehicle with no rows still has its own section.
            ReportObject reportObject = new ReportObject(equipment.Id, equipment.Name, equipment.Label);

            Objects.Add(reportObject);

            using (PgSqlCommand cmd = new PgSqlCommand("report_on_the_history_of_displacement", connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = CommandTimeout;

                cmd.Parameters.Add("car_id", PgSqlType.Int).Value = equipment.Id;
                cmd.Parameters.Add("from_time", PgSqlType.TimeStampTZ).Value = _from;
                cmd.Parameters.Add("to_time", PgSqlType.TimeStampTZ).Value = _till;
                // The grouping interval and minimum parking duration go to the procedure as
                // intervals; the parking minimum is also given to the track layer below.
                cmd.Parameters.Add("interval_data_grouping", PgSqlType.Interval).Value = _intervalDataGrouping;

                cmd.Parameters.Add("min_duration_of_parking", PgSqlType.Interval).Value = _minDurationOfParking;

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // BeginTimeNN is BeginTime with the period start in place of null, giving
                        // the template a non-null date. The period type arrives as a short and is
                        // cast to the enum, so 0, 1 and 2 map to NoData, Parking and Moving.
                        ReportData row = new ReportData
                        {
                            Period = (ReportData.PeriodType)(short)reader["p_period_type"],
                            BeginTime = reader.GetNullableValue<DateTime?>("p_begin_time"),
                            BeginTimeNN = reader.GetNullableValue<DateTime?>("p_begin_time") ?? _from,
                            Duration = reader.GetNullableValue<TimeSpan?>("p_duration"),
                            Point = reader.GetGeometry("p_point"),
                            Course = reader.GetNullableValue<short?>("p_course"),
                            Speed = reader.GetNullableValue<short?>("p_speed"),
                            DailyRun = reader.GetNullableValue<double?>("p_daily_run"),
                            Race = reader.GetNullableValue<double?>("p_race"),
                        };
                        reportObject.Data.Add(row);
                    }
                }
            }

            var geocoder = AggregateService.Geocoder;
            // All points are geocoded in one call, and the addresses are written back by index,
            // pairing each row with the address at the same position.
            var addrs = geocoder.ReverseGeocoding(reportObject.Data.Select(d => (IGeometry)d.Point).ToArray());
            for (int i = 0; i < reportObject.Data.Count; i++)
            {
                reportObject.Data[i].Address = addrs[i];
            }

            if (_mapControl != null)
            {
                ReportTrackLayer trackLayer = new ReportTrackLayer("", equipment.Id, Color.FromArgb(0, 200, 0), _minDurationOfParking);
                // The track is loaded over the same connection and for the same period as the
                // table data.
                trackLayer.LoadInterval(connection, FromTime, ToTime);
                var envelope = trackLayer.Bounds;

                // A vehicle whose track has no bounds gets no map image.
                if (!envelope.IsNull)
                {
                    lock (_sync)
                    {
                        _mapControl.Layers.Add(trackLayer);
                        trackLayer.SetMap(_mapControl);
                        // A zero-area envelope, as from a single point, is shown as an area around
                        // its centre; otherwise the envelope is widened with Zoom before it
                        // becomes the view.
                        if (envelope.Area == 0)
                        {
                            _mapControl.Control.Invoke((MethodInvoker)delegate { _mapControl.SetNewArea(new NetTopologySuite.Geometries.Point(envelope.Centre), 1000); });
                        }
                        else
                        {
                            envelope.Zoom(110);
                            _mapControl.Control.Invoke((MethodInvoker)delegate { _mapControl.SetNewArea(envelope); });
                        }
                        // The bitmap is taken on the UI thread while the lock is still held, so no
                        // other vehicle's layer is on the map. The layer is removed before the
                        // lock is released, so the next vehicle starts without it.
                        reportObject.Map = (Image)_mapControl.Control.Invoke((Func<Image>)delegate { return _mapControl.GetBitmap(); });
                        _mapControl.Layers.Remove(trackLayer);
                    }
                }
            }
        }

        #endregion // Private methods

        #region Data classes
        public class ReportObject
        {
            public long Id { get; }

            public string Name { get; }

            public string Label { get; }

            public Image Map { get; set; }

            /// <summary>
            /// The Race of the last row, or null when the procedure returned no rows.
            /// </summary>
            public double? Race => Data.LastOrDefault()?.Race;

            public List<ReportData> Data { get; } = new List<ReportData>();

            public ReportObject(long id, string name, string label)
            {
                Id = id;
                Name = name;
                Label = label;
            }
        }

        public class ReportData
        {
            public enum PeriodType
            {
                NoData,
                Parking,
                Moving,
            }

            public PeriodType Period { get; set; }

            public DateTime? BeginTime { get; set; }

            public DateTime BeginTimeNN { get; set; }

            public TimeSpan? Duration { get; set; }

            [Browsable(false)]
            public IGeometry Point { get; set; }

            public string Address { get; set; }

            public short? Course { get; set; }

            /// <summary>
            /// Eight compass sectors, 45 degrees apart, keyed by their central course in degrees.
            /// </summary>
            private static KeyValuePair<short, string>[] _rhumbs = new KeyValuePair<short, string>[]
            {
                new KeyValuePair<short,string>(0, "Север"),
                new KeyValuePair<short,string>(45, "Северо-Восток"),
                new KeyValuePair<short,string>(90, "Восток"),
                new KeyValuePair<short,string>(135, "Юго-Восток"),
                new KeyValuePair<short,string>(180, "Юг"),
                new KeyValuePair<short,string>(225, "Юго-Запад"),
                new KeyValuePair<short,string>(270, "Запад"),
                new KeyValuePair<short,string>(315, "Северо-Запад"),
            };

            public string Bearing
            {
                get
                {
                    if (Course.HasValue)
                    {
                        // Picks the first sector within 22.5 degrees either side of the course,
                        // and courses of 338 and above wrap to the 0 sector. For example, 30 falls
                        // in the 45 sector, 22 in the 0 sector, and 350 in the 0 sector through
                        // the wrap test. A course matching no sector, such as a negative one,
                        // makes First throw InvalidOperationException.
                        return _rhumbs.First(r => ((Course + 22.5 > 360) && (r.Key == 0)) || (((double)Course <= r.Key + 22.5) && ((double)Course >= r.Key - 22.5))).Value;
                    }
                    return null;
                }
            }

            public short? Speed { get; set; }

            public double? DailyRun { get; set; }

            public double? Race { get; set; }
        }
        #endregion // Data classes
    }
}
