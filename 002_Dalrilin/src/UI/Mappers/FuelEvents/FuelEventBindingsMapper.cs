/*
 * Converts the bulk bindings form into a FuelEventBindingsPatch, mapping group, equipment and
 * driver to Set when their Apply flag is true and to Keep otherwise.
 */
using Dalrilin.Domain.Common;
using Dalrilin.Domain.Model;

using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Mappers.FuelEvents
{
    public static class FuelEventBindingsMapper
    {
        public static FuelEventBindingsPatch ToPatch(this FuelEventBindingsValues values)
        {
            // An applied field with a null id still becomes Set(null); a null values argument
            // throws NullReferenceException.
            return new FuelEventBindingsPatch
            {
                GroupId = values.ApplyGroup
                    ? Patch<int?>.Set(values.GroupId)
                    : Patch<int?>.Keep(),

                EquipmentId = values.ApplyEquipment
                    ? Patch<int?>.Set(values.EquipmentId)
                    : Patch<int?>.Keep(),

                DriverId = values.ApplyDriver
                    ? Patch<int?>.Set(values.DriverId)
                    : Patch<int?>.Keep()
            };
        }
    }
}
