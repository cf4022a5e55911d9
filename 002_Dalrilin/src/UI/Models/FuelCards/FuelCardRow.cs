/*
 * Display row for one fuel card in the card list, holding its ids, the name texts resolved for
 * them, spending and remaining volume figures, and two derived flags.
 */
using System;

using Dalrilin.Domain.Model;


namespace Dalrilin.UI.Models.FuelCards
{
    /// <summary>
    /// Класс-отображение топливной карты.
    /// </summary>
    public sealed class FuelCardRow
    {
        public int Id { get; set; }
        public int? GroupId { get; set; }
        public int? PolicyId { get; set; }
        public int? EquipmentId { get; set; }
        public int? DriverId { get; set; }

        public string Number { get; set; }
        public string Description { get; set; }

        public FuelProvider? ProviderType { get; set; }
        public FuelCardFeatures Features { get; set; }

        public DateTime? BlockedAt { get; set; }
        public DateTime? BlockedUntil { get; set; }
        public DateTime CreatedAt { get; set; }

        public string Group { get; set; }
        public string Policy { get; set; }
        public string Equipment { get; set; }
        public string Driver { get; set; }
        public string Provider { get; set; }
        public string Lock { get; set; }

        public double WeekSpent { get; set; }
        public double MonthSpent { get; set; }

        public double? OverrideDelta { get; set; }
        public DateTime? OverrideExpiresAt { get; set; }

        public double? WeekRemaining { get; set; }
        public double? MonthRemaining { get; set; }

        public DateTime? LastRefuelAt { get; set; }

        /// <summary>
        /// A card with no ProviderType counts as easy-fuel.
        /// </summary>
        public bool IsEasyFuel { get { return !ProviderType.HasValue; } }
        public bool IsLocked
        {
            get
            {
                // Locked from BlockedAt until BlockedUntil, start inclusive and end exclusive, or
                // open-ended when BlockedUntil is null. Example: BlockedAt 10:00 and BlockedUntil
                // 12:00 give true at 11:00 and false at 12:00; a future BlockedAt gives false.
                return BlockedAt.HasValue && BlockedAt <= DateTime.Now && (!BlockedUntil.HasValue || DateTime.Now < BlockedUntil.Value);
            }
        }

    }
}
