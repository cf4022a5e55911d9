/*
 * Write side for fuel cards: Create returns the stored card, bulk calls take arrays of card ids,
 * blocking takes optional start and end times for cards or a whole group, and SetOverride takes
 * optional values.
 */
using System;

using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IFuelCardCommands
    {
        FuelCard Create(FuelCard fuelCard);
        
        void Update(FuelCard fuelCard);

        void Delete(int[] fuelCardIds);

        void SetBlock(int[] fuelCardIds, DateTime? blockedAt, DateTime? blockedUntil);

        void SetBlockByGroup(int groupId, DateTime? blockedAt, DateTime? blockedUntil);

        void SetUsageRules(int[] fuelCardIds, FuelCardUsageRulesPatch patch);

        void SetOverride(int fuelCardId, int? overrideDeltaX100, DateTime? overrideExpiresAt);
    }
}
