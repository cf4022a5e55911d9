/*
 * Fuel card record linking a card number to optional group, policy, equipment and driver ids, with
 * a features value and block times; FuelCardSnapshot carries these plus spend figures.
 */
using System;

namespace Dalrilin.Domain.Model
{
    public sealed class FuelCard
    {
        public int Id { get; set; }
        public int? GroupId { get; set; }
        public int? PolicyId { get; set; }
        public int? EquipmentId { get; set; }
        public int? DriverId { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public Model.FuelCardFeatures Features { get; set; }
        public DateTime? BlockedAt { get; set; }
        public DateTime? BlockedUntil { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
