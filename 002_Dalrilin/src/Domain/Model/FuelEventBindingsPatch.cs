/*
 * Optional changes to an event's group, equipment and driver ids; default means keep, and
 * Set(null) writes null.
 */
using Dalrilin.Domain.Common;

namespace Dalrilin.Domain.Model
{
    public sealed class FuelEventBindingsPatch
    {
        public Patch<int?> GroupId { get; set; }
        public Patch<int?> EquipmentId { get; set; }
        public Patch<int?> DriverId { get; set; }
    }
}
