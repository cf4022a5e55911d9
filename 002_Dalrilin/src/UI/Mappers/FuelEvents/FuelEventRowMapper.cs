/*
 * Produces and refreshes the flat FuelEventRow shown in the event list. ToRow copies a FuelEvent's
 * core and detail fields, then fills display names and flags through the lookups index. The two
 * ApplyTo overloads push a single-event edit or a bulk bindings change into an existing row
 * without reloading it, re-resolving the names that depend on the changed ids. All three methods
 * return early on a null event, values or row.
 */
using Dalrilin.Domain.Model;

using Dalrilin.UI.Formatters;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Mappers.FuelEvents
{
    public static class FuelEventRowMapper
    {
        public static FuelEventRow ToRow(this FuelEvent ev, FuelEventLookupsIndex lookups)
        {
            if (ev == null) return null;

            var d = ev.Details;

            // Detail fields are read through d?., so an event without Details yields null card,
            // address, price, amount and totalizer fields and a Volume of 0.
            FuelEventRow row = new FuelEventRow
            {
                // core
                Id = ev.Id,
                Kind = ev.Kind,

                GroupId = ev.GroupId,
                FuelCardId = ev.FuelCardId,
                EquipmentId = ev.EquipmentId,
                DriverId = ev.DriverId,
                DispenserId = ev.DispenserId,

                Time = ev.Time,
                Details = ev.Details,

                // details (flat)
                CardNumber = d?.CardNumber,
                DriverCard = d?.IdentCard,
                Volume = d?.Volume ?? 0,
                Address = d?.Address,

                Price = d?.Price,
                Amount = d?.Amount,
                Totalizer = d?.Totalizer
            };

            // Resolution runs only after the ids are copied into the row, because these calls read
            // the row fields; Station and StopReasonText receive the whole row.
            row.Group = FuelEventLookupsResolver.ResolveGroup(lookups, row.GroupId);
            row.Equipment = FuelEventLookupsResolver.ResolveEquipment(lookups, row.EquipmentId);
            row.Driver = FuelEventLookupsResolver.ResolveDriver(lookups, row.DriverId);
            row.Station = FuelEventStationFormatter.Resolve(row, lookups);
            row.Product = FuelEventProductFormatter.Resolve(row);
            row.KindText = EnumFormatter.ToDisplayText(row.Kind);
            row.StopReasonText = FuelEventStopReasonFormatter.Resolve(row);

            row.IsAnomalous = d?.Status == FuelTransactionStatus.Anomalous;

            // The card lookup is skipped for anomalous events, so an event with Status Anomalous
            // is never flagged as having a missing card, whatever its number.
            row.IsFuelCardMissing = !row.IsAnomalous
                && FuelEventLookupsResolver.IsFuelCardMissing(lookups, row.CardNumber);

            // A null or empty driver card is never looked up, so events without an ident card are
            // not flagged.
            row.IsIdentCardMissing = !string.IsNullOrEmpty(row.DriverCard)
                && FuelEventLookupsResolver.IsIdentCardMissing(lookups, row.DriverCard);

            return row;
        }

        public static void ApplyTo(this FuelEventEditValues values, FuelEventRow row, FuelEventLookupsIndex lookups)
        {
            // Only time, volume, the three bindings and the detail fields change; row.Details must
            // be non-null because it is written without a check.
            if (values == null || row == null) return;

            row.Time = values.Time;
            row.Volume = values.Volume;

            row.GroupId = values.GroupId;
            row.EquipmentId = values.EquipmentId;
            row.DriverId = values.DriverId;

            row.Group = FuelEventLookupsResolver.ResolveGroup(lookups, row.GroupId);
            row.Equipment = FuelEventLookupsResolver.ResolveEquipment(lookups, row.EquipmentId);
            row.Driver = FuelEventLookupsResolver.ResolveDriver(lookups, row.DriverId);

            // Details are updated before FuelEventProductFormatter.Resolve reads the row, so the
            // product text follows the new selection; with no product chosen the previous
            // ProductId stays.
            if (values.Product.HasValue)
            {
                row.Details.ProductId = (short)values.Product.Value;
                row.Details.Product = null;
            }

            row.Product = FuelEventProductFormatter.Resolve(row);

            row.Details.TimeTolerance = values.TimeTolerance;
            row.Details.Description = values.Description;
        }

        public static void ApplyTo(this FuelEventBindingsValues values, FuelEventRow row, FuelEventLookupsIndex lookups)
        {
            if (values == null || row == null) return;

            // Each id and its display name change together, so a row keeps a name that matches its
            // id; fields whose flag is false keep both.
            if (values.ApplyGroup)
            {
                row.GroupId = values.GroupId;
                row.Group = FuelEventLookupsResolver.ResolveGroup(lookups, row.GroupId);
            }

            if (values.ApplyEquipment)
            {
                row.EquipmentId = values.EquipmentId;
                row.Equipment = FuelEventLookupsResolver.ResolveEquipment(lookups, row.EquipmentId);
            }

            if (values.ApplyDriver)
            {
                row.DriverId = values.DriverId;
                row.Driver = FuelEventLookupsResolver.ResolveDriver(lookups, row.DriverId);
            }
        }
    }
}
