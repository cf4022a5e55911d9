/*
 * Holds the fuel card form fields that FuelCardMapper turns into a FuelCard.
 */
using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Models.FuelCards
{
    /// <summary>
    /// Модель данных для верификации или ручного создания топливной карты.
    /// </summary>
    public sealed class FuelCardEditValues
    {
        public int? GroupId { get; set; }
        public FuelProvider? ProviderType { get; set; }

        public int? PolicyId { get; set; }
        public string Number { get; set; }
        public int? EquipmentId { get; set; }
        public int? DriverId { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Features is non-nullable here, so every card built from this form gets a value, unlike
        /// the optional Features of the bulk rules form.
        /// </summary>
        public FuelCardFeatures Features { get; set; }
    }
}
