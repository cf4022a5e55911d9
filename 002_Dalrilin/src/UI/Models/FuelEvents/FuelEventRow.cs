/*
 * Holds one fuel event for the log grid as plain settable properties with no logic: nullable ids,
 * nullable Price, Amount and Totalizer, the non-nullable Time and Volume, display texts and flags.
 */
using System;

using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Models.FuelEvents
{
    /// <summary>
    /// Класс-отображение события ГСМ в журнале заправок.
    /// </summary>
    public sealed class FuelEventRow
    {
        public int Id { get; set; }
        public FuelEventKind Kind { get; set; }

        public int? GroupId { get; set; }
        public int? FuelCardId { get; set; }
        public int? EquipmentId { get; set; }
        public int? DriverId { get; set; }
        public int? DispenserId { get; set; }

        public DateTime Time { get; set; }
        /// <summary>
        /// May be null. FuelEventStopReasonFormatter.Resolve reads StopReason through
        /// null-conditionals and returns an empty string for a null row, null Details or no stop
        /// reason.
        /// </summary>
        public FuelEventDetails Details { get; set; }

        public string CardNumber { get; set; }
        public string DriverCard { get; set; }
        public double Volume { get; set; }
        public string Address { get; set; }

        public double? Price { get; set; }
        public double? Amount { get; set; }
        public double? Totalizer { get; set; }

        public string Group { get; set; }
        public string Equipment { get; set; }
        public string Driver { get; set; }
        public string Station { get; set; }
        public string Product { get; set; }
        public string KindText { get; set; }
        public string StopReasonText { get; set; }

        public bool IsAnomalous { get; set; }
        public bool IsFuelCardMissing { get; set; }
        public bool IsIdentCardMissing { get; set; }
    }
}
