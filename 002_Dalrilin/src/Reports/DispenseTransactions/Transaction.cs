/*
 * Holds one report row per fuel event. For events with no dispenser, DispenserId is hashed from
 * the brand or provider text, and Equipment or Recipient stay null when the lookup finds nothing.
 */
using System;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports.DispenseTransactions
{
    public class Transaction
    {
        public DateTime Time { get; set; }
        public long? DispenserId { get; set; }
        public string DispenserName { get; set; }
        public string FuelCardNumber { get; set; }
        public long? RecipientId { get; set; }
        public string Recipient { get; set; }
        public long? EquipmentId { get; set; }
        public string Equipment { get; set; }
        public decimal Quantity { get; set; }
        public string FuelType { get; set; }
        public string Address { get; set; }

    }
}
