/*
 * Builds a read-only view of a fuel card together with its spend figures. Create is the only place
 * that sets ProviderType, CreatedAt and the X100 amounts, which stay as integer hundredths here.
 * Provider text is parsed strictly, and an unknown value aborts construction with a DataException
 * naming the value and the card number.
 */
using System;

namespace Dalrilin.Domain.Model
{
    public sealed class FuelCardSnapshot
    {
        public int Id { get; set; }
        public int? GroupId { get; set; }
        public int? PolicyId { get; set; }
        public int? EquipmentId { get; set; }
        public int? DriverId { get; set; }
        /// <summary>
        /// Null only when the provider text was null, empty or whitespace; any other text either
        /// parses or makes Create throw.
        /// </summary>
        public FuelProvider? ProviderType { get; private set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public Model.FuelCardFeatures Features { get; set; }
        public DateTime? BlockedAt { get; set; }
        public DateTime? BlockedUntil { get; set; }
        public DateTime CreatedAt { get; private set; }

        /// <summary>
        /// Amounts in hundredths: 12345 stands for 123.45. The nullable remaining and override
        /// values stay null when none is supplied.
        /// </summary>
        public int WeekSpentX100 { get; private set; }
        public int MonthSpentX100 { get; private set; }
        public int? OverrideDeltaX100 { get; private set; }
        public DateTime? OverrideExpiresAt { get; private set; }
        public int? WeekRemainingX100 { get; private set; }
        public int? MonthRemainingX100 { get; private set; }
        public DateTime? LastRefuelAt { get; private set; }

        public static FuelCardSnapshot Create(
            int id,
            int? groupId,
            int? policyId,
            int? equipmentId,
            int? driverId,
            string rawProviderType,
            string number,
            string description,
            short features,
            DateTime? blockedAt,
            DateTime? blockedUntil,
            DateTime createdAt,
            int weekSpentX100,
            int monthSpentX100,
            int? overrideDeltaX100,
            DateTime? overrideExpiresAt,
            int? weekRemainingX100,
            int? monthRemainingX100,
            DateTime? lastRefuelAt)
        {
            FuelProvider? providerType = null;
            // Blank or whitespace-only text yields a null provider rather than an error.
            if (!String.IsNullOrWhiteSpace(rawProviderType)) {
                var trimmed = rawProviderType.Trim();
                // Surrounding spaces and letter case do not matter; as with any Enum.TryParse
                // call, a numeric string also parses even when no named member has that value.
                if (Enum.TryParse(trimmed, true, out FuelProvider parsed)) providerType = parsed;
                else throw new System.Data.DataException($"Unknown fuel provider type '{trimmed}' for card '{number}'.");
            }

            // features is cast to FuelCardFeatures without checking its value, and every other
            // argument is copied as given.
            var row = new FuelCardSnapshot {
                Id = id,
                GroupId = groupId,
                PolicyId = policyId,
                EquipmentId = equipmentId,
                DriverId = driverId,
                ProviderType = providerType,
                Number = number,
                Description = description,
                Features = (Model.FuelCardFeatures) features,
                BlockedAt = blockedAt,
                BlockedUntil = blockedUntil,
                CreatedAt = createdAt,
                WeekSpentX100 = weekSpentX100,
                MonthSpentX100 = monthSpentX100,
                OverrideDeltaX100 = overrideDeltaX100,
                OverrideExpiresAt = overrideExpiresAt,
                WeekRemainingX100 = weekRemainingX100,
                MonthRemainingX100 = monthRemainingX100,
                LastRefuelAt = lastRefuelAt
            };
            return row;
        }
    }
}
