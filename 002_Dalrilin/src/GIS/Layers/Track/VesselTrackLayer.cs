/*
 * Draws a vessel's full track for a loaded interval. Options include a zero point from which a
 * stretch of track is highlighted in red and distance is measured, and group markers on demand. It
 * also draws a red heading marker at the current position and a two-row status bar. LoadInterval
 * loads locations and motion states through the base class, then opens one sensor unit of work and
 * has each attached view reload its indicators for the same interval, before resetting CurrentTime
 * to the start. Speeds and distances are shown in metric units, or in knots and nautical miles for
 * any other measurement system set on the equipment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Devart.Data.PostgreSql;
using Newtonsoft.Json.Linq;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.GIS.Layers.Track.Markers;
using Dalrilin.GIS.Layers.Track.States;
using Dalrilin.GIS.Layers.Track.Views;
using Dalrilin.Sensors;
using Dalrilin.UI;

namespace Dalrilin.GIS.Layers.Track
{
    public class VesselTrackLayer : TrackLayerEx
    {
        /// <summary>
        /// Supplies the database context factory used to load sensors in LoadInterval.
        /// </summary>
        private readonly IUiAggregateService _uiAggregateService;
        /// <summary>
        /// Read from the equipment's measurement_system property; when absent it keeps the enum's
        /// default value, and any value other than Metric selects knots and nautical miles.
        /// </summary>
        private readonly MeasurementSystem _measurementSystem;
        public List<ViewBase> Views { get; } = new List<ViewBase>();
        private bool _showMarkers;

        public bool ShowMarkers
        {
            get { return _showMarkers; }
            set
            {
                if (value == _showMarkers) return;
                _showMarkers = value;
                // Redraws at once, since group markers are drawn in Render only while this flag is
                // set.
                _map.Refresh();
            }
        }

        /// <summary>
        /// Minimum duration passed to LoadMotionStates here, shorter than the five minutes
        /// TrackLayer passes.
        /// </summary>
        private readonly TimeSpan _motionStatesMinDuration = TimeSpan.FromMinutes(1);
        public VesselTrackLayer(string layerName, Equipment equipment, Color trackColor, IUiAggregateService uiAggregateService, List<ViewBase> views)
            : base(layerName, equipment.Id, trackColor)
        {
            _uiAggregateService = uiAggregateService;
            // The views are copied into this layer's own list, so later changes to the caller's
            // list do not affect it.
            views.ForEach(v => Views.Add(v));

            JToken value;
            if (equipment.Properties.TryGetValue("measurement_system", out value))
            {
                _measurementSystem = value.ToObject<MeasurementSystem>();
            }
        }

        public override void LoadInterval(PgSqlConnection connection, DateTime from, DateTime till)
        {
            base.LoadInterval(connection, from, till);

            From = from;
            Till = till;

            LoadMotionStates(connection, from, till, _motionStatesMinDuration, true);

            // Views are loaded up to Till, unless the last point is after from and its speed is
            // above 2; in that case they stop at that point's time.
            var lastTime = Till;
            var lastPoint = _locations.LastOrDefault();
            if (lastPoint != null && lastPoint.Speed > 2 && lastPoint.Time > from)
            {
                lastTime = lastPoint.Time;
            }

            // The unit of work is passed to each view and disposed when this block ends, so all
            // view loading has to finish inside it.
            using (var sensorUnitOfWork = new SensorUnitOfWork(_uiAggregateService.DbContextFactory.GetContext(true)))
            {
                var sensorGroupsRepository = sensorUnitOfWork.SensorGroupRepository;
                var sensorRepository = sensorUnitOfWork.SensorRepository;
                var calibrationPointsRepository = sensorUnitOfWork.CalibrationPointRepository;

                var sensorGroups = sensorGroupsRepository.Query(groupOfSensors => true).ToList();
                var sensors = sensorRepository.Query(sensor => sensor.ObjectId == EquipmentId).ToList();
                var pointList = calibrationPointsRepository.Query(point => point.Sensor.ObjectId == EquipmentId).ToList();

                // Loads the Items collection of each total fuel volume sensor before the views
                // run.
                foreach (var totalVolumeOfFuelSensor in sensors.OfType<TotalVolumeOfFuelSensor>())
                {
                    sensorRepository.LoadCollection(totalVolumeOfFuelSensor,
                        sensor => (ICollection<object>) ((TotalVolumeOfFuelSensor) sensor).Items);
                }

                Views.ForEach(v =>
                {
                    // Clears each view's indicators first, so reloading does not add to those of
                    // the previous interval.
                    v.Indicators.Clear();
                    v.LoadInterval(sensorUnitOfWork, connection, From, lastTime);
                });
            }

            // Resets the playback position to the start of the interval once everything is loaded.
            CurrentTime = From;
        }

        public override void Render(Graphics g)
        {
            // A zero point counts only when it differs from the current position; otherwise there
            // is no stretch to highlight and no zero image is drawn.
            var hasZeroPoint = ZeroLocationIndex.HasValue && !(ZeroLocationIndex.Value == CurrentLocationIndex);
            // Printable points plus the zero and current points, so both of them lie on the drawn
            // line.
            var list = _locations.Where(l => l.Print || ZeroLocationIndex.HasValue && l.Index == ZeroLocationIndex.Value ||
                                             l.Index == CurrentLocationIndex).ToList();
            DrawTrack(g, list, TrackColor);

            if (hasZeroPoint)
            {
                // The red overlay runs from the lower index to the higher one, whichever side of
                // the zero point the current position is on.
                if (ZeroLocationIndex.Value > CurrentLocationIndex)
                {
                    DrawTrack(g, list, Color.Red, CurrentLocationIndex, ZeroLocationIndex.Value);
                }
                else
                {
                    DrawTrack(g, list, Color.Red, ZeroLocationIndex.Value, CurrentLocationIndex);
                }
            }

            if (ShowMarkers)
            {
                foreach (var groupMarker in _groupMarkers)
                {
                    groupMarker.Draw(g);
                }
            }

            if (hasZeroPoint)
            {
                var gs = g.Save();

                var markerZero = _locations[ZeroLocationIndex.Value];
                g.TranslateTransform(markerZero.ScreenLocation.X, markerZero.ScreenLocation.Y);

                // The image is drawn with its top-left corner 12 px up and left of the point.
                g.DrawImageUnscaled(markerZero.Image, -12, -12);

                g.Restore(gs);
            }

            if (CurrentLocationIndex != -1)
            {
                using (var matrix = new Matrix())
                {
                    var markerCurrent = _locations[CurrentLocationIndex];
                    matrix.Translate(markerCurrent.ScreenLocation.X, markerCurrent.ScreenLocation.Y);
                    matrix.Rotate((float) markerCurrent.Direction);

                    // Same arrow-or-square rule as TrackLayer.Render, but filled red instead of
                    // the track colour.
                    using (var brush = new SolidBrush(Color.Red))
                    using (var pen = new Pen(Color.Black, 1.5f) {LineJoin = LineJoin.Round})
                    {
                        if (markerCurrent.Speed > 0 && CurrentTime >= markerCurrent.Time)
                        {
                            using (var arrow = new GraphicsPath())
                            {
                                arrow.AddCurve((Point[]) _unitArrow.Clone());
                                arrow.Transform(matrix);

                                g.FillPath(brush, arrow);
                                g.DrawPath(pen, arrow);
                            }
                        }
                        else
                        {
                            var rect = new Rectangle(markerCurrent.ScreenLocation.X - 8,
                                markerCurrent.ScreenLocation.Y - 8, 16, 16);
                            g.FillRectangle(Brushes.White, rect);
                            rect = new Rectangle(markerCurrent.ScreenLocation.X - 6, markerCurrent.ScreenLocation.Y - 6,
                                12, 12);
                            g.FillRectangle(brush, rect);
                            g.DrawRectangle(pen, markerCurrent.ScreenLocation.X - 8, markerCurrent.ScreenLocation.Y - 8,
                                16, 16);
                        }
                    }
                }
            }

            // Status rows are drawn in pixel coordinates over the whole control, with the
            // transform and clip restored afterwards.
            using (var transform = g.Transform)
            {
                g.ResetTransform();

                var clip = g.Clip;
                g.Clip = new Region();

                using (var brush = new SolidBrush(Color.FromArgb(200, Color.SteelBlue)))
                {
                    var format = new StringFormat(StringFormat.GenericDefault);
                    format.Alignment = StringAlignment.Far;
                    string text;

                    if (ZeroLocationIndex.HasValue)
                    {
                        // Upper row, 40 px above the bottom edge: the zero point's time and the
                        // distance from it.
                        g.FillRectangle(brush, 4, _map.Height - 4 - 16 - 4 - 16, 230, 16);

                        text = string.Format("{0:dd.MM.yyyy HH:mm:ss}", _locations[ZeroLocationIndex.Value].Time);
                        g.DrawString(text, _map.Control.Font, Brushes.White,
                            new PointF(6, _map.Height - 4 - 16 - 4 - 16 + 2));

                        // Distance since the zero point is CurrentRace minus the race summed
                        // through the zero index. Example: a CurrentRace of 5000 with 2000 through
                        // the zero point leaves 3000, shown as 3.0км or 1.6nm.
                        var race = CurrentRace -
                                   _locations.TakeWhile(l => l.Index <= ZeroLocationIndex.Value).Sum(l => l.Race);
                        text = _measurementSystem == MeasurementSystem.Metric
                            ? string.Format("{0:0.0}км", race / 1000)
                            : string.Format("{0:0.0}nm", race / 1852);
                        g.DrawString(text, _map.Control.Font, Brushes.White,
                            new PointF(226, _map.Height - 4 - 16 - 4 - 16 + 2), format);
                    }

                    // Bottom row, drawn whether or not a zero point is set: current time, speed
                    // and total distance.
                    g.FillRectangle(brush, 4, _map.Height - 4 - 16, 230, 16);

                    text = string.Format("{0:dd.MM.yyyy HH:mm:ss}", CurrentTime);
                    g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(6, _map.Height - 4 - 16 + 2));
                    if (CurrentLocationIndex != -1)
                    {
                        var markerCurrent = _locations[CurrentLocationIndex];
                        var currentSpeed = CurrentTime < markerCurrent.Time ? 0 : markerCurrent.Speed;
                        // Speed is treated as km/h, and multiplying by 1000/1852 converts it to
                        // knots, so 20 km/h shows as 11kn.
                        text = _measurementSystem == MeasurementSystem.Metric
                            ? string.Format("{0:0}км/ч", currentSpeed)
                            : string.Format("{0:0}kn", currentSpeed * 1000 / 1852);
                    }
                    else
                    {
                        text = _measurementSystem == MeasurementSystem.Metric
                            ? string.Format("{0:0}км/ч", 0)
                            : string.Format("{0:0}kn", 0);
                    }

                    g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(166, _map.Height - 4 - 16 + 2),
                        format);

                    // Race is in metres: divided by 1000 for kilometres or by 1852 for nautical
                    // miles.
                    text = _measurementSystem == MeasurementSystem.Metric
                        ? string.Format("{0:0.0}км", CurrentRace / 1000)
                        : string.Format("{0:0.0}nm", CurrentRace / 1852);
                    g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(226, _map.Height - 4 - 16 + 2),
                        format);
                }

                g.Clip = clip;
                g.Transform = transform;
            }
        }

        private const int NauticalMile = 1852;

        /// <summary>
        /// Enumerating the layer yields its group markers.
        /// </summary>
        public override IEnumerator<TrackGroupMarker> GetEnumerator()
        {
            return _groupMarkers.GetEnumerator();
        }
    }
}
