/*
 * Draws one piece of equipment's recent movement on the map: a tail of track points ending at the
 * current position, a heading arrow or stop square with a name label, and a one-line status strip
 * of time, speed and distance. Setting CurrentTime drives everything. It finds the last loaded
 * location at or before that time, sums the distance covered so far and moves
 * CurrentLocationIndex. The CurrentLocationIndex setter rebuilds TailTrackPoints and raises a
 * change notice. LoadInterval reloads the locations and forces that recomputation, while Bounds
 * and Render both read TailTrackPoints, so they reflect a position only once the tail has been
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Devart.Data.PostgreSql;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Dalrilin.Domain.Model;
using Dalrilin.GIS.Layers.Track.Markers;
using Dalrilin.GIS.Layers.Track.States;

namespace Dalrilin.GIS.Layers.Track
{
    public class TrackLayer : TrackLayerBase
    {
        /// <summary>
        /// Row number of this layer's status strip; strips stack upward from the map's bottom edge,
        /// 20 px apart.
        /// </summary>
        private readonly uint _index;
        /// <summary>
        /// Equipment label, trimmed and cut to at most _maxUnitInfoLength characters, shown under
        /// the marker and at the end of the status strip.
        /// </summary>
        private readonly string _equipmentInfo;
        private DateTime _currentTime;
        public Equipment Equipment { get; }
        /// <summary>
        /// Covers only the tail points, so the extent grows or shrinks with TailTime; with no
        /// current location it is an empty envelope.
        /// </summary>
        public override Envelope Bounds
        {
            get
            {
                var envelope = new Envelope();
                if (CurrentLocationIndex != -1)
                {
                    TailTrackPoints.ForEach(l => envelope.ExpandToInclude(l.Location.Coordinate));
                }
                return envelope;
            }
        }

        public DateTime CurrentTime
        {
            get { return _currentTime; }
            set
            {
                if (_currentTime == value) return;
                _currentTime = value;
                // Relies on _locations being in time order, since TakeWhile stops at the first
                // point later than the current time.
                var list = _locations.TakeWhile(l => l.Time <= _currentTime).ToArray();
                // Distance covered up to the current time, in the same units as Race; Render
                // divides it by 1000 to show kilometres.
                CurrentRace = list.Sum(l => l.Race);
                if (_locations.Count > 0)
                {
                    if (list.Any())
                    {
                        CurrentLocationIndex = list.Length - 1;
                    }
                    else
                    {
                        // Time is before the first point: the first point is still used as the
                        // position, and Render shows it as stopped with speed 0 because
                        // CurrentTime is earlier than its Time.
                        CurrentLocationIndex = 0;
                    }
                }
                else
                {
                    // -1 means there is no position; Render, Bounds and UpdateTailPoints all check
                    // for it before indexing _locations.
                    CurrentLocationIndex = -1;
                }
            }
        }

        private int _currentLocationIndex = -1;

        public int CurrentLocationIndex
        {
            get { return _currentLocationIndex; }
            private set
            {
                // Because of this guard the tail is not rebuilt when the index stays the same,
                // which is why LoadInterval calls UpdateTailPoints itself.
                if (value == _currentLocationIndex) return;
                _currentLocationIndex = value;
                UpdateTailPoints();
                NotifyPropertyChanged("CurrentLocationIndex");
            }
        }

        public List<TrackPoint> TailTrackPoints { get; } = new List<TrackPoint>();

        public double CurrentRace { get; private set; }

        public List<StatesInformation> MotionStates
        {
            // Computed once per LoadInterval and cached. First() throws on a state group that is
            // empty.
            get { return _parkings ?? (_parkings = _states.Where(s => s.States.First() is MotionState).ToList()); }
        }

        private int _maxUnitInfoLength = 15;
        private List<StatesInformation> _parkings;

        public TrackLayer(string layerName, Equipment equipment, Color trackColor, uint index)
            : base(layerName, equipment.Id, trackColor)
        {
            Equipment = equipment;
            _index = index;
            _equipmentInfo = new string(Equipment.Label.Trim().Take(_maxUnitInfoLength).ToArray());
        }

        /// <summary>
        /// Default tail length: the track is drawn back five minutes from the current point.
        /// </summary>
        private TimeSpan _tailTime = TimeSpan.FromMinutes(5);

        public TimeSpan TailTime
        {
            get { return _tailTime; }
            set
            {
                if (value.Equals(_tailTime)) return;
                _tailTime = value;
                UpdateTailPoints();
                NotifyPropertyChanged("TailTime");
                // Bounds is computed from TailTrackPoints, so it changes together with the tail.
                NotifyPropertyChanged("Bounds");
            }
        }

        public override void LoadInterval(PgSqlConnection connection, DateTime from, DateTime till)
        {
            base.LoadInterval(connection, from, till);
            LoadMotionStates(connection, from, till, TimeSpan.FromMinutes(5), false);
            // Drops the cached MotionStates list so it is rebuilt from the states just loaded.
            _parkings = null;
            // Moves the backing field to a value that differs from from, so the CurrentTime setter
            // below does not return early and recomputes race and index for the new data.
            _currentTime = from == DateTime.MaxValue ? DateTime.MinValue : DateTime.MaxValue;
            CurrentTime = from;
            // Still needed: if the new index equals the old one, the CurrentLocationIndex setter
            // skips its own rebuild and would leave tail points from the previous interval.
            UpdateTailPoints();
        }

        public override void LoadIntersectingLayerData(Envelope region)
        {
            base.LoadIntersectingLayerData(region);
            // Rebuilds the tail from whatever _locations holds after the base call.
            UpdateTailPoints();
        }

        public override void Render(Graphics g)
        {
            if (CurrentLocationIndex != -1)
            {
                var markerCurrent = _locations[CurrentLocationIndex];
                DrawTrack(g, TailTrackPoints, TrackColor);

                GraphicsState gs;

                using (var matrix = new Matrix())
                {
                    matrix.Translate(markerCurrent.ScreenLocation.X, markerCurrent.ScreenLocation.Y);
                    matrix.Rotate((float) markerCurrent.Direction);

                    using (var brush = new SolidBrush(TrackColor))
                    using (var pen = new Pen(Color.Black, 1.5f) {LineJoin = LineJoin.Round})
                    {
                        // The arrow is rotated to the heading only when moving and the current
                        // time has reached this point. Otherwise a square marks a stop: a 16 px
                        // white outer square with a 12 px coloured inner square, centred on the
                        // point.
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

                // The label is drawn relative to the marker; saving and restoring keeps that
                // translation from leaking into the status strip below.
                gs = g.Save();

                g.TranslateTransform(markerCurrent.ScreenLocation.X, markerCurrent.ScreenLocation.Y);

                DrawLabel(g, _equipmentInfo);

                g.Restore(gs);
            }

            using (var transform = g.Transform)
            {
                // The status strip is drawn in pixel coordinates over the whole control, so the
                // transform is reset and the clip set to an infinite region, both restored at the
                // end.
                g.ResetTransform();

                var clip = g.Clip;
                g.Clip = new Region();

                var format = new StringFormat(StringFormat.GenericDefault);
                format.Alignment = StringAlignment.Far;
                string text;

                using (var brush = new SolidBrush(Color.FromArgb(200, TrackColor)))
                {
                    // Example: _index 0 puts the strip at Height-20 and _index 1 at Height-40, so
                    // strips of several layers do not overlap.
                    g.FillRectangle(brush, 4, _map.Height - 20*(_index + 1), 282, 16);
                }

                text = $"{CurrentTime:dd.MM HH:mm:ss}";
                g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(6, _map.Height - 20*(_index + 1) + 2));
                if (CurrentLocationIndex != -1)
                {
                    var markerCurrent = _locations[CurrentLocationIndex];
                    // Speed reads 0 while the current time is still before the chosen point.
                    text = $"{(CurrentTime < markerCurrent.Time ? 0 : markerCurrent.Speed)}км/ч";
                }
                else
                {
                    text = $"{0}км/ч";
                }
                // Speed, distance and name are right-aligned at x 126, 186 and 283.
                g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(126, _map.Height - 20*(_index + 1) + 2),
                    format);

                // Example: a CurrentRace of 12345 shows as 12.3км.
                text = $"{CurrentRace/1000:0.0}км";
                g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(186, _map.Height - 20*(_index + 1) + 2),
                    format);

                text = _equipmentInfo ?? "";
                g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(283, _map.Height - 20*(_index + 1) + 2),
                    format);

                g.Clip = clip;
                g.Transform = transform;
            }
        }

        private void DrawLabel(Graphics g, string text)
        {
            using (var font = GetFontOfText())
            {
                var textSize = g.MeasureString(text, font);
                // The box is centred horizontally on the origin and starts 17 px below it, with 2
                // px padding on each side; text 40 px wide gives x -22 and width 44.
                var rect = new Rectangle((int) (-(textSize.Width + 4)/2), 17, (int) textSize.Width + 4,
                    (int) textSize.Height + 4);

                using (var labelBackBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Info)))
                {
                    g.FillRectangle(labelBackBrush, rect);
                }
                g.DrawRectangle(Pens.Black, rect);

                g.DrawString(text, font, Brushes.Black, new Point(rect.Left + 2, rect.Top + 2));
            }
        }

        private Font GetFontOfText()
        {
            // Creates a new Font on each call; DrawLabel disposes it.
            return new Font("Sans Serif", 8, FontStyle.Regular);
        }

        private void UpdateTailPoints()
        {
            TailTrackPoints.Clear();

            if (CurrentLocationIndex == -1) return;
            var location = _locations[CurrentLocationIndex];
            // Takes the printable points plus the current one, up to the current index, and walks
            // back from the current point while the time gap stays within TailTime, then restores
            // ascending order. Example with TailTime of 5 min and the current point at 12:10:
            // points at 12:09 and 12:06 are kept, and 12:04 stops the walk. Index values are
            // compared with CurrentLocationIndex, which is a position in _locations, so the two
            // must agree.
            TailTrackPoints.AddRange(
                _locations.Where(l => (l.Print || l.Index == CurrentLocationIndex) && l.Index <= CurrentLocationIndex)
                    .OrderByDescending(l => l.Index)
                    .TakeWhile(l => location.Time - l.Time <= TailTime)
                    .OrderBy(l => l.Index));
        }
    }
}
