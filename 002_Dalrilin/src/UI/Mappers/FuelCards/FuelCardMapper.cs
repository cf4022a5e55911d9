/*
 * Builds FuelCard domain objects from the card form values: ToNewFuelCard for creation and
 * ToUpdatedFuelCard for saving an edit of an existing row. Both return a new object rather than
 * changing the row, and both return null when any argument is null.
 */
using System;

using Dalrilin.Domain.Model;

using Dalrilin.UI.Models.FuelCards;

namespace Dalrilin.UI.Mappers.FuelCards
{
    public static class FuelCardMapper
    {
        public static FuelCard ToNewFuelCard(this FuelCardEditValues values)
        {
            if (values == null) return null;

            // CreatedAt takes the local clock through DateTime.Now, and Id is not set here.
            return new FuelCard
            {
                Number = values.Number,
                Features = values.Features,

                GroupId = values.GroupId,
                PolicyId = values.PolicyId,
                EquipmentId = values.EquipmentId,
                DriverId = values.DriverId,

                Description = values.Description,
                CreatedAt = DateTime.Now
            };
        }

        public static FuelCard ToUpdatedFuelCard(this FuelCardRow row, FuelCardEditValues values)
        {
            if (row == null || values == null) return null;

            // Editable fields come from values, while Id, the block period and CreatedAt are
            // carried over from the row, so an edit keeps the lock state and creation time.
            return new FuelCard
            {
                Id = row.Id,
                Number = values.Number,
                Features = values.Features,

                GroupId = values.GroupId,
                PolicyId = values.PolicyId,
                EquipmentId = values.EquipmentId,
                DriverId = values.DriverId,

                Description = values.Description,

                BlockedAt = row.BlockedAt,
                BlockedUntil = row.BlockedUntil,

                CreatedAt = row.CreatedAt
            };
        }
    }
}
