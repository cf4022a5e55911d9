/*
 * Tracks a playback position along one vehicle's track. Setting CurrentTime finds the last
 * location at or before that time and sums the Race of all points up to it into CurrentRace. It
 * then sets CurrentLocationIndex, which repaints the map or recenters it on that point. Subclasses
 * supply the group markers that enumeration yields.
 */
using System.Collections;

namespace Dalrilin.GIS.Layers.Track
{
    using Markers;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    public abstract class TrackLayerEx : TrackLayerBase, IEnumerable<TrackGroupMarker>
    {
        #region Constructors (1) 

        protected TrackLayerEx(string layerName, long equipmentId, System.Drawing.Color trackColor)
            : base(layerName, equipmentId, trackColor)
        {
        }

        #endregion Constructors 

        #region Properties (8) 

        public long EquipmentId => _equipmentId;
        public DateTime From { get; protected set; }

        public DateTime Till { get; protected set; }
        
        private DateTime _currentTime;

        /// <summary>
        /// Текущее системное время
        /// </summary>
        public DateTime CurrentTime
        {
            get
            {
                return _currentTime;
            }
            set
            {
                if (_currentTime != value)
                {
                    _currentTime = value;

                    // Выбираем все метки, соответствующие текущему времени или раньше
                    var pts = _locations.TakeWhile(l => l.Time <= _currentTime).ToArray();
                    CurrentRace = pts.Sum(l => l.Race);
                    // If the time is earlier than every point, the index is 0, not -1. Only an
                    // empty list gives -1.
                    if (_locations.Count > 0)
                    {
                        if (pts.Any())
                        {
                            CurrentLocationIndex = pts.Length - 1;
                        }
                        else
                        {
                            CurrentLocationIndex = 0;
                        }
                    }
                    else
                    {
                        CurrentLocationIndex = -1;
                    }

                    // Repaints only on the control's own thread. A set from another thread updates
                    // the state without a refresh.
                    if (_map != null && !_map.Control.InvokeRequired)
                    {
                        _map.Refresh();
                    }
                }
            }
        }
        
        private int _currentLocationIndex = -1;

        public int CurrentLocationIndex
        {
            get
            {
                return _currentLocationIndex;
            }

            private set
            {
                _currentLocationIndex = value;

                if (_map != null && !_map.Control.InvokeRequired)
                {
                    // -1 means no point, so the list is not indexed and the map is just repainted.
                    if (_currentLocationIndex >= 0)
                    {
                        TrackPoint cLoc = _locations[_currentLocationIndex];
                        // The point counts as visible only when it is more than 12 pixels inside
                        // every edge. On an 800-pixel-wide map, X = 795 is past 788, so the map
                        // recenters on the point instead.
                        if (cLoc.ScreenLocation.X > 12
                        && cLoc.ScreenLocation.Y > 12
                        && cLoc.ScreenLocation.X < _map.Width - 12
                        && cLoc.ScreenLocation.Y < _map.Height - 12)
                        {
                            _map.Refresh();
                        }
                        else
                        {
                            _map.SetMapCenter(cLoc.Location);
                        }
                    }
                    else
                    {
                        _map.Refresh();
                    }
                }
            }
        }
        public double CurrentRace { get; private set; }

        private int? _zeroLocationIndex = null;

        public int? ZeroLocationIndex
        {
            get
            {
                return _zeroLocationIndex;
            }
            set
            {
                // Setting the same value again does not repaint.
                if (value != _zeroLocationIndex)
                {
                    _zeroLocationIndex = value;
                    _map?.Refresh();
                }
            }
        }
        
        public List<TrackPoint> Locations => _locations;

        #endregion Properties 

        /// <summary>
        /// The points after the deleted span move down, so the start mark's old index is dropped before
        /// anything paints, the current point is found again for the current time, and the change of
        /// <see cref="Locations"/> is announced to the window's list.
        /// </summary>
        public override void DeletePoints(int startIndex, int endIndex)
        {
            base.DeletePoints(startIndex, endIndex);
            _zeroLocationIndex = null;
            var time = _currentTime;
            // Clearing the field makes the setter's equality check pass when the same time is set
            // again, so the index and race are recomputed for the shortened list.
            _currentTime = default(DateTime);
            CurrentTime = time;
            NotifyPropertyChanged(nameof(Locations));
        }

        /// <summary>
        /// Each subclass decides which group markers the layer yields.
        /// </summary>
        public abstract IEnumerator<TrackGroupMarker> GetEnumerator();
        /// <summary>
        /// The non-generic enumerator just returns the generic one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
