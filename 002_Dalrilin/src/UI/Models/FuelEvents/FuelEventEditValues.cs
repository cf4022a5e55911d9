/*
 * Holds the single fuel event form, read and written by the event mappers.
 */
using System;

using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Models.FuelEvents
{
    /// <summary>
    /// Модель значений для верификации / создания события ГСМ.
    /// </summary>
    public sealed class FuelEventEditValues
    {
        public FuelEventKind Kind { get; set; }

        public int? GroupId { get; set; }
        public int? EquipmentId { get; set; }
        public int? DriverId { get; set; }

        public DateTime Time { get; set; }
        public FuelProductKind? Product { get; set; }
        public double Volume { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// Non-nullable, so FuelEventEditValuesMapper falls back to 120 when the row has no
        /// Details.
        /// </summary>
        public int TimeTolerance { get; set; }
    }
}
