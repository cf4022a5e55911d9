/*
 * Fills the event edit form from a displayed FuelEventRow, taking product, description and
 * tolerance out of the row's Details; a null row gives null.
 */
using Dalrilin.Domain.Model;

using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Mappers.FuelEvents
{
    public static class FuelEventEditValuesMapper
    {
        /// <summary>
        /// Used when the row has no Details: the null-conditional read then yields null and the
        /// fallback gives 120, while Product and Description stay null.
        /// </summary>
        private const int DefaultToleranceMin = 120;

        public static FuelEventEditValues ToEditValues(this FuelEventRow row)
        {
            if (row == null) return null;

            return new FuelEventEditValues
            {
                Kind = row.Kind,

                GroupId = row.GroupId,
                EquipmentId = row.EquipmentId,
                DriverId = row.DriverId,

                Time = row.Time,
                Product = (FuelProductKind?)row.Details?.ProductId,
                Volume = row.Volume,

                Description = row.Details?.Description,
                TimeTolerance = row.Details?.TimeTolerance ?? DefaultToleranceMin
            };
        }
    }
}
