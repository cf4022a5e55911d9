/*
 * Fuel event with optional links and a time; Range widens Time by Details.TimeTolerance minutes on
 * each side.
 */
using System;

namespace Dalrilin.Domain.Model
{
    public sealed class FuelEvent
    {
        public int Id { get; set; }
        public FuelEventKind Kind { get; set; }
        public int? GroupId { get; set; }
        public int? FuelCardId { get; set; }
        public int? EquipmentId { get; set; }
        public int? DriverId { get; set; }
        public int? DispenserId { get; set; }
        public DateTime Time { get; set; }
        public FuelEventDetails Details { get; set; }

        private System.DateTime LowerBound => Time.AddMinutes(-Details.TimeTolerance);
        private System.DateTime UpperBound => Time.AddMinutes(Details.TimeTolerance);
        /// <summary>
        /// Details must be set before this is read. With the default tolerance of 120, Time 10:00
        /// gives [08:00 - 12:00], and a negative tolerance makes the Range constructor throw.
        /// </summary>
        public Range<System.DateTime> Range => new Range<System.DateTime>(LowerBound, UpperBound);
    }
}
