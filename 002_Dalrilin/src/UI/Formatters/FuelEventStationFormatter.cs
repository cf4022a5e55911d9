using Dalrilin.Domain.Model;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Место заправки события ГСМ.
    /// </summary>
    public static class FuelEventStationFormatter
    {
        /// <summary>
        /// A dispenser is equipment of the account and is shown by its label or name (as the
        /// dispensing report names it); otherwise the station named in the receipt, then its
        /// brand, then the provider. A manual event with none of these has no station.
        /// </summary>
        public static string Resolve(FuelEventRow row, FuelEventLookupsIndex lookups)
        {
            if (row == null) return "";

            Equipment dispenser = null;
            if (row.DispenserId.HasValue && lookups != null && lookups.EquipmentsById.TryGetValue(row.DispenserId.Value, out dispenser))
                return string.IsNullOrEmpty(dispenser.Label) ? EquipmentFormatter.ToDisplayText(dispenser) : dispenser.Label;

            FuelEventDetails d = row.Details;
            if (!string.IsNullOrEmpty(d?.PosName)) return d.PosName;
            if (!string.IsNullOrEmpty(d?.PosBrand)) return d.PosBrand;
            if (row.Kind == FuelEventKind.Manual) return "";

            return FuelProviderFormatter.ToDisplayText(d?.Provider);
        }
    }
}
