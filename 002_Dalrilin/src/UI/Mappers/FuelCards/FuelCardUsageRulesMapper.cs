/*
 * Turns the bulk usage-rules form into a FuelCardUsageRulesPatch: each field whose Apply flag is
 * true becomes Set with the form value, and any other field becomes Keep.
 */
using Dalrilin.Domain.Common;
using Dalrilin.Domain.Model;

using Dalrilin.UI.Models.FuelCards;

namespace Dalrilin.UI.Mappers.FuelCards
{
    public static class FuelCardUsageRulesMapper
    {
        public static FuelCardUsageRulesPatch ToPatch(this FuelCardUsageRulesValues values)
        {
            // A true flag with a null value still gives Set(null), not Keep; a null values
            // argument throws NullReferenceException.
            return new FuelCardUsageRulesPatch
            {
                GroupId = values.ApplyGroup
                    ? Patch<int?>.Set(values.GroupId)
                    : Patch<int?>.Keep(),

                PolicyId = values.ApplyPolicy
                    ? Patch<int?>.Set(values.PolicyId)
                    : Patch<int?>.Keep(),

                Features = values.ApplyFeatures
                    ? Patch<FuelCardFeatures?>.Set(values.Features)
                    : Patch<FuelCardFeatures?>.Keep()
            };
        }
    }
}
