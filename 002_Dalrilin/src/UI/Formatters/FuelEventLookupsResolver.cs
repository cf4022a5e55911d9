using Dalrilin.Domain.Model;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Имена привязок события ГСМ по индексам <see cref="FuelEventLookupsIndex"/>.
    /// </summary>
    public static class FuelEventLookupsResolver
    {
        /// <summary>
        /// No id gives an empty string; an id missing from the lookups (or no lookups at all, as
        /// in the create mode of FuelEventEditForm) is shown as the id itself.
        /// </summary>
        public static string ResolveGroup(FuelEventLookupsIndex lookups, int? groupId)
        {
            if (!groupId.HasValue) return "";
            FuelCardGroup group = null;
            if (lookups != null && lookups.GroupsById.TryGetValue(groupId.Value, out group))
                return group.Name;
            return "#" + groupId.Value;
        }

        public static string ResolveEquipment(FuelEventLookupsIndex lookups, int? equipmentId)
        {
            if (!equipmentId.HasValue) return "";
            Equipment equipment = null;
            if (lookups != null && lookups.EquipmentsById.TryGetValue(equipmentId.Value, out equipment))
                return EquipmentFormatter.ToDisplayText(equipment);
            return "#" + equipmentId.Value;
        }

        public static string ResolveDriver(FuelEventLookupsIndex lookups, int? driverId)
        {
            if (!driverId.HasValue) return "";
            Driver driver = null;
            if (lookups != null && lookups.DriversById.TryGetValue(driverId.Value, out driver))
                return driver.FullName;
            return "#" + driverId.Value;
        }

        /// <summary>
        /// A card number that is read but not registered among the account's cards. No number
        /// means nothing is missing.
        /// </summary>
        public static bool IsFuelCardMissing(FuelEventLookupsIndex lookups, string cardNumber)
        {
            return !string.IsNullOrEmpty(cardNumber) && lookups != null
                && !lookups.FuelCardsByNumber.ContainsKey(cardNumber);
        }

        /// <summary>
        /// A driver card code that no driver carries.
        /// </summary>
        public static bool IsIdentCardMissing(FuelEventLookupsIndex lookups, string identCard)
        {
            return !string.IsNullOrEmpty(identCard) && lookups != null
                && !lookups.DriversByCode.ContainsKey(identCard);
        }
    }
}
