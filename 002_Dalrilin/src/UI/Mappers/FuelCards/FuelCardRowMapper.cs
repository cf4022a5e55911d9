/*
 * Builds and updates the fuel card grid rows. A row comes either from a snapshot, whose spent and
 * remaining amounts arrive ready in hundredths, or from a just-created card, whose remaining
 * amounts are computed here from its policy. Edits are applied to an existing row in place. Every
 * method that fills a row ends in ResolveNames, which turns ids into display texts through the
 * lookups; every one but the snapshot mapping then calls ResolveRemaining. Lock and override state
 * are judged against DateTime.Now at mapping time.
 */
using System;

using Dalrilin.Domain.Model;

using Dalrilin.UI.Formatters;
using Dalrilin.UI.Models.FuelCards;

namespace Dalrilin.UI.Mappers.FuelCards
{
    /// <summary>
    /// Each public method returns null or does nothing when its source or target is null.
    /// </summary>
    public static class FuelCardRowMapper
    {
        /// <summary>
        /// Amounts arrive in integer hundredths, so 12345 becomes 123.45 litres; a null remaining
        /// amount (no limit) stays null.
        /// </summary>
        public static FuelCardRow ToRow(this FuelCardSnapshot card, FuelCardLookupsIndex lookups)
        {
            if (card == null) return null;

            // Each X100 amount is scaled here; for example MonthSpentX100 = 4250 gives 42.5.
            // Remaining amounts are taken as the snapshot holds them, not recomputed.
            var row = new FuelCardRow
            {
                Id = card.Id,
                GroupId = card.GroupId,
                PolicyId = card.PolicyId,
                EquipmentId = card.EquipmentId,
                DriverId = card.DriverId,

                Number = card.Number,
                Description = card.Description,

                ProviderType = card.ProviderType,
                Features = card.Features,

                BlockedAt = card.BlockedAt,
                BlockedUntil = card.BlockedUntil,
                CreatedAt = card.CreatedAt,

                WeekSpent = card.WeekSpentX100 * 0.01,
                MonthSpent = card.MonthSpentX100 * 0.01,

                OverrideDelta = card.OverrideDeltaX100 * 0.01,
                OverrideExpiresAt = card.OverrideExpiresAt,

                WeekRemaining = card.WeekRemainingX100 * 0.01,
                MonthRemaining = card.MonthRemainingX100 * 0.01,

                LastRefuelAt = card.LastRefuelAt
            };

            // Runs after the initializer because it reads ProviderType, BlockedAt and BlockedUntil
            // from the row.
            ResolveNames(row, lookups);
            return row;
        }

        /// <summary>
        /// A card just created has spent nothing, so its remaining amounts are its policy's limits.
        /// It has no provider type, which makes it an EasyFuel card.
        /// </summary>
        public static FuelCardRow ToRow(this FuelCard card, FuelCardLookupsIndex lookups)
        {
            if (card == null) return null;

            var row = new FuelCardRow
            {
                Id = card.Id,
                GroupId = card.GroupId,
                PolicyId = card.PolicyId,
                EquipmentId = card.EquipmentId,
                DriverId = card.DriverId,

                Number = card.Number,
                Description = card.Description,
                Features = card.Features,

                BlockedAt = card.BlockedAt,
                BlockedUntil = card.BlockedUntil,
                CreatedAt = card.CreatedAt
            };

            ResolveNames(row, lookups);
            ResolveRemaining(row, lookups);
            return row;
        }

        /// <summary>
        /// The edited fields of a row, for FuelCardEditForm.
        /// </summary>
        public static FuelCardEditValues ToEditValues(this FuelCardRow row)
        {
            if (row == null) return null;

            return new FuelCardEditValues
            {
                GroupId = row.GroupId,
                ProviderType = row.ProviderType,
                PolicyId = row.PolicyId,
                Number = row.Number,
                EquipmentId = row.EquipmentId,
                DriverId = row.DriverId,
                Description = row.Description,
                Features = row.Features
            };
        }

        /// <summary>
        /// This keeps an existing row in line with an edit without reloading it. ProviderType is
        /// left as it is, as FuelCardMapper does not send it.
        /// </summary>
        public static void ApplyTo(this FuelCardEditValues values, FuelCardRow row, FuelCardLookupsIndex lookups)
        {
            if (values == null || row == null) return;

            row.GroupId = values.GroupId;
            row.PolicyId = values.PolicyId;
            row.Number = values.Number;
            row.EquipmentId = values.EquipmentId;
            row.DriverId = values.DriverId;
            row.Description = values.Description;
            row.Features = values.Features;

            // Names and remaining amounts are recomputed because the group, policy, equipment or
            // driver may have changed; the spent amounts already on the row are reused.
            ResolveNames(row, lookups);
            ResolveRemaining(row, lookups);
        }

        /// <summary>
        /// Only the flagged rules change; this mirrors FuelCardUsageRulesMapper.ToPatch, and a
        /// flagged null features value is stored as none.
        /// </summary>
        public static void ApplyTo(this FuelCardUsageRulesValues values, FuelCardRow row, FuelCardLookupsIndex lookups)
        {
            if (values == null || row == null) return;

            // An unflagged field keeps the row's value even when the values object carries a
            // different one.
            if (values.ApplyGroup)
                row.GroupId = values.GroupId;

            if (values.ApplyPolicy)
                row.PolicyId = values.PolicyId;

            if (values.ApplyFeatures)
                row.Features = values.Features ?? FuelCardFeatures.None;

            // Remaining is recomputed against the possibly new policy; moving to a policy with no
            // week limit makes WeekRemaining null.
            ResolveNames(row, lookups);
            ResolveRemaining(row, lookups);
        }

        private static void ResolveNames(FuelCardRow row, FuelCardLookupsIndex lookups)
        {
            // Each stays null when lookups is null, the id is null or the id is not in its
            // dictionary, and then shows as an empty text.
            FuelCardGroup group = null;
            FuelPolicy policy = null;
            Equipment equipment = null;
            Driver driver = null;

            if (lookups != null)
            {
                if (row.GroupId.HasValue) lookups.GroupsById.TryGetValue(row.GroupId.Value, out group);
                if (row.PolicyId.HasValue) lookups.PoliciesById.TryGetValue(row.PolicyId.Value, out policy);
                if (row.EquipmentId.HasValue) lookups.EquipmentsById.TryGetValue(row.EquipmentId.Value, out equipment);
                if (row.DriverId.HasValue) lookups.DriversById.TryGetValue(row.DriverId.Value, out driver);
            }

            row.Group = group?.Name ?? "";
            row.Policy = policy?.Name ?? "";
            row.Equipment = EquipmentFormatter.ToDisplayText(equipment);
            row.Driver = driver?.FullName ?? "";
            row.Provider = FuelProviderFormatter.ToDisplayText(row.ProviderType);
            // The lock text is fixed when this runs; a row whose block later starts or ends keeps
            // its old text until it is resolved again.
            row.Lock = FuelLockFormatter.ToDisplayText(row.BlockedAt, row.BlockedUntil);
        }

        /// <summary>
        /// Remaining = limit + override still in force - spent, never below zero, as get_fuel_cards
        /// computes it; no policy or no limit gives null.
        /// </summary>
        private static void ResolveRemaining(FuelCardRow row, FuelCardLookupsIndex lookups)
        {
            FuelPolicy policy = null;
            if (lookups != null && row.PolicyId.HasValue)
                lookups.PoliciesById.TryGetValue(row.PolicyId.Value, out policy);

            // An override counts when it has no expiry or expires after now; a delta of 50
            // expiring tomorrow gives extra 50, one already expired gives 0.
            double extra = row.OverrideDelta.HasValue && (!row.OverrideExpiresAt.HasValue || row.OverrideExpiresAt.Value > DateTime.Now)
                ? row.OverrideDelta.Value
                : 0;

            // A null policy makes the HasValue test null, which is not true, so the amount is
            // null. Example: limit 200, extra 50, spent 230.5 gives 19.5; spent 260 gives -10,
            // clamped to 0.
            row.WeekRemaining = policy?.WeekLiters.HasValue == true ? Math.Max(0, policy.WeekLiters.Value + extra - row.WeekSpent) : (double?)null;
            row.MonthRemaining = policy?.MonthLiters.HasValue == true ? Math.Max(0, policy.MonthLiters.Value + extra - row.MonthSpent) : (double?)null;
        }
    }
}
