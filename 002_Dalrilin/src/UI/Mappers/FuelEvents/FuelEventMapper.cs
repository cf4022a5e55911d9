/*
 * Writes event form values into the domain model: ToNewFuelEvent builds a new FuelEvent with its
 * FuelEventDetails, and ApplyTo overwrites an existing event in place. Both do nothing useful on
 * null arguments and share the same product rule.
 */
using Dalrilin.Domain.Model;

using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Mappers.FuelEvents
{
    public static class FuelEventMapper
    {
        public static FuelEvent ToNewFuelEvent(this FuelEventEditValues values)
        {
            if (values == null) return null;

            var details = new FuelEventDetails
            {
                Volume = values.Volume,
                Description = values.Description,
                TimeTolerance = values.TimeTolerance
            };

            // With no product selected, ProductId keeps its default; when one is chosen, the enum
            // is stored as its short value and Product is set to null together with it.
            if (values.Product.HasValue)
            {
                details.ProductId = (short)values.Product.Value;
                details.Product = null;
            }

            return new FuelEvent
            {
                Kind = values.Kind,

                GroupId = values.GroupId,
                EquipmentId = values.EquipmentId,
                DriverId = values.DriverId,

                Time = values.Time,
                Details = details
            };
        }

        public static void ApplyTo(this FuelEventEditValues values, FuelEvent fuelEvent)
        {
            // Details is written without a check, so fuelEvent must carry non-null Details; Kind
            // is not written, so an edit keeps the event's existing kind.
            if (values == null || fuelEvent == null) return;

            fuelEvent.GroupId = values.GroupId;
            fuelEvent.EquipmentId = values.EquipmentId;
            fuelEvent.DriverId = values.DriverId;
            fuelEvent.Time = values.Time;

            fuelEvent.Details.Volume = values.Volume;
            fuelEvent.Details.Description = values.Description;
            fuelEvent.Details.TimeTolerance = values.TimeTolerance;

            // As in ToNewFuelEvent, an unset Product leaves the existing ProductId and Product
            // untouched.
            if (values.Product.HasValue)
            {
                fuelEvent.Details.ProductId = (short)values.Product.Value;
                fuelEvent.Details.Product = null;
            }
        }
    }
}
