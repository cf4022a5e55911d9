/*
 * Plain data holder for one fuel transaction: time, card, volume and address.
 */
using System;

namespace Dalrilin.Domain.Model
{
    public class FuelTransaction
    {
        public DateTime Time { get; set; }
        public string Card { get; set; }
        public decimal Volume { get; set; }
        public string Address { get; set; }
    }
}
