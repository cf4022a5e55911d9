/*
 * Records one stay in a zone from Arrival on. Duration uses DepartureNotNull, which callers set,
 * while ToString prints the nullable Departure, which is empty when null.
 */
using System;

namespace Dalrilin.Reports
{
    public class VisitBase
    {
		public long ZoneId { get; set; }
		public string ZoneName { get; set; }

		public DateTime Arrival { get; set; }

        public DateTime? Departure { get; set; }
        public DateTime DepartureNotNull { get; set; }

        public TimeSpan Duration
        {
            get { return DepartureNotNull - Arrival; }
        }

        public override string ToString()
        {
            return $"{Arrival} - {Departure}";
        }
	}
}
