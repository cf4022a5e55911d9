/*
 * Holds one recorded track sample and renders its latitude and longitude as text in the position
 * format currently selected by the application context. The other values are fixed at
 * construction: altitude is the location's Z cast to short, and distance is shown in kilometres. A
 * nested subscriber holds the point weakly and recomputes the position strings whenever the
 * context's format changes. Each recomputation raises LatitudeChanged and LongitudeChanged so that
 * bound views refresh.
 */
using IPoint = NetTopologySuite.Geometries.Point;
using System;
using System.Globalization;

namespace Dalrilin.UI.Track
{
    internal class TrackPoint
    {
        private readonly IPoint _location;

        private string _latitude;
        private string _longitude;

        public TrackPoint(int number, DateTime time, IPoint location, double speed, short direction, double race, short satellite)
        {
            Number = number;
            Time = time;
            _location = location;

            // This must run after _location is assigned, because UpdatePositionData reads its X
            // and Y.
            UpdatePositionData();

            Altitude = (short)_location.Z;
            Speed = speed;
            Direction = direction;
            // The race value is divided by 1000 and printed with one decimal under the invariant
            // culture, e.g. 12345 gives "12.3 км".
            Race = string.Format(CultureInfo.InvariantCulture, "{0:F1} км", race / 1000.0);
            Satellite = satellite;

            // The point subscribes to the application context through a weak reference, so the
            // context does not keep discarded points reachable.
            new FormatSubscription(this);
        }

        public event EventHandler LatitudeChanged;
        public event EventHandler LongitudeChanged;

        public int Number { get; }
        public DateTime Time { get; }

        public string Latitude { get => _latitude; private set { _latitude = value; OnLatitudeChanged(EventArgs.Empty); } }
        public string Longitude { get => _longitude; private set { _longitude = value; OnLongitudeChanged(EventArgs.Empty); } }
        public short Altitude { get; }
        public double Speed { get; }
        public short Direction { get; }
        public string Race { get; }
        public short Satellite { get; }

        /// <summary>
        /// Y is read as latitude and X as longitude. Both strings are set through their setters, so
        /// every call raises both change events even when the text is unchanged.
        /// </summary>
        private void UpdatePositionData()
        {
            var latitude = _location.Y;
            // The absolute value is rounded to the precision shown (0.001', 0.1") in whole units of it
            // before it is split, so 56.149999° gives 56°09'00.0" and never 60 seconds or minutes;
            // the suffix carries the sign.
            var latitudeMilliMinutes = (long)Math.Round(Math.Abs(latitude) * 60000);
            var latitudeDeciSeconds = (long)Math.Round(Math.Abs(latitude) * 36000);

            var longitude = _location.X;
            var longitudeMilliMinutes = (long)Math.Round(Math.Abs(longitude) * 60000);
            var longitudeDeciSeconds = (long)Math.Round(Math.Abs(longitude) * 36000);

            // The decimal separator is fixed to a dot, so the output does not follow the current
            // culture.
            var format = new NumberFormatInfo { NumberDecimalSeparator = "." };

            // Zero counts as south or west, because only strictly positive values get the north or
            // east suffix.
            var latitudeSuffix = latitude > 0.0 ? "с.ш." : "ю.ш.";
            var longitudeSuffix = longitude > 0.0 ? "в.д." : "з.д.";

            // A format value outside these four cases leaves the previous strings in place and
            // raises no events.
            switch (DalrilinApplicationContext.Instance.PositionDataFormat)
            {
                // This gives signed decimal degrees with five places and no suffix.
                case PositionDataFormat.Degrees:
                    Latitude = string.Format(format, "{0:F5}°", latitude);
                    Longitude = string.Format(format, "{0:F5}°", longitude);
                    break;

                case PositionDataFormat.DegreesHemisphere:
                    Latitude = string.Format(format, "{0:F5}°" + latitudeSuffix, Math.Abs(latitude));
                    Longitude = string.Format(format, "{0:F5}°" + longitudeSuffix, Math.Abs(longitude));
                    break;

                case PositionDataFormat.DegreesMinutes:
                    // Degrees are milli-minutes / 60000, and the remainder is minutes in
                    // thousandths, e.g. 56.149999 × 60000 rounds to 3369000, giving 56°09.000'.
                    Latitude = string.Format(format, "{0}°{1:00.000}'" + latitudeSuffix,
                        latitudeMilliMinutes / 60000, latitudeMilliMinutes % 60000 / 1000.0);
                    Longitude = string.Format(format, "{0}°{1:00.000}'" + longitudeSuffix,
                        longitudeMilliMinutes / 60000, longitudeMilliMinutes % 60000 / 1000.0);
                    break;

                // The tenths of a second are split as / 36000 for degrees, / 600 % 60 for minutes
                // and % 600 / 10.0 for seconds.
                case PositionDataFormat.DegreesMinutesSeconds:
                    // Degrees, minutes and seconds come from the rounded tenths of a second, e.g.
                    // 55.7512° gives 55°45'04.3".
                    Latitude = string.Format(format, "{0}°{1:00}'{2:00.0}\"" + latitudeSuffix,
                        latitudeDeciSeconds / 36000, latitudeDeciSeconds / 600 % 60, latitudeDeciSeconds % 600 / 10.0);
                    Longitude = string.Format(format, "{0}°{1:00}'{2:00.0}\"" + longitudeSuffix,
                        longitudeDeciSeconds / 36000, longitudeDeciSeconds / 600 % 60, longitudeDeciSeconds % 600 / 10.0);
                    break;
            }
        }

        private void DalrilinApplicationContext_PositionDataFormatChanged(object sender, EventArgs e)
        {
            UpdatePositionData();
        }

        /// <summary>
        /// The context's event delegate keeps this subscriber alive, not the point. It detaches on
        /// the first format change after the point is collected.
        /// </summary>
        private sealed class FormatSubscription
        {
            private readonly WeakReference<TrackPoint> _point;

            public FormatSubscription(TrackPoint point)
            {
                _point = new WeakReference<TrackPoint>(point);
                DalrilinApplicationContext.Instance.PositionDataFormatChanged += OnFormatChanged;
            }

            private void OnFormatChanged(object sender, EventArgs e)
            {
                // TryGetTarget fails once the point has been garbage-collected, and the handler
                // then removes itself from the context event.
                if (_point.TryGetTarget(out var point))
                    point.DalrilinApplicationContext_PositionDataFormatChanged(sender, e);
                else
                    DalrilinApplicationContext.Instance.PositionDataFormatChanged -= OnFormatChanged;
            }
        }

        private void OnLatitudeChanged(EventArgs e)
        {
            LatitudeChanged?.Invoke(this, e);
        }

        private void OnLongitudeChanged(EventArgs e)
        {
            LongitudeChanged?.Invoke(this, e);
        }
    }
}
