/*
 * Holds one refuel event and its details, which are stored as JSON. Range widens Time by
 * Details.TimeTolerance minutes each way: Time 10:00 with the default 120 gives 08:00 to 12:00.
 * Range reads Details, so it throws NullReferenceException while Details is null.
 */
using System;

namespace Dalrilin.Domain.Model
{
    public class RefuelEvent : Entity
    {
        public long Id { get; set; }
        public DateTime Time { get; set; }
        public Equipment Dispenser { get; set; }
        public Equipment Equipment { get; set; }
        public Driver Driver { get; set; }
        public RefuelDetails Details { get; set; }

        /// <summary>
        /// Negating the uint promotes it to long, so the subtraction cannot wrap around.
        /// </summary>
        private DateTime LowerBound => Time.AddMinutes(-Details.TimeTolerance);
        private DateTime UpperBound => Time.AddMinutes(Details.TimeTolerance);

        public Range<DateTime> Range => new Range<DateTime>(LowerBound, UpperBound);
    }

    public class RefuelDetails
    {
        public string Provider { get; set; }
        public uint TimeTolerance { get; set; } = 120;
        public int? NozzleNumber { get; set; }
        public int? ProductId { get; set; }
        public string Product { get; set; }
        public string CardNumber { get; set; }
        public string IdentCard { get; set; }
        public double Volume { get; set; }
        public double? Totalizer { get; set; }
        public int? StopReason { get; set; }
        public string Status { get; set; }
        public string UID { get; set; }
        public string TransactionId { get; set; }
        public double? Price { get; set; }
        public double? Amount { get; set; }
        public string PosId { get; set; }
        public string PosName { get; set; }
        public string PosBrand { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
    }
}
