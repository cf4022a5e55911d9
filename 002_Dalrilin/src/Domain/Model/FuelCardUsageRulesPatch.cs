/*
 * Optional changes to a card's group, policy and features; a Patch left at default means keep, and
 * Set(null) writes null.
 */
using Dalrilin.Domain.Common;

namespace Dalrilin.Domain.Model
{
    public sealed class FuelCardUsageRulesPatch
    {
        public Patch<int?> GroupId { get; set; }
        public Patch<int?> PolicyId { get; set; }
        public Patch<FuelCardFeatures?> Features { get; set; }
    }
}
