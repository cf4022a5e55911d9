/*
 * Card group whose counts and spend totals can be changed only by Create and the two Apply
 * methods. Create turns integer hundredths into doubles. The Apply methods move every card count
 * between active and blocked in this object.
 */
using System;

namespace Dalrilin.Domain.Model
{
    public sealed class FuelCardGroup : ObjectGroup
    {
        public int CardsActive { get; private set; }
        public int CardsBlocked { get; private set; }
        public double WeekSpent { get; private set; }
        public double MonthSpent { get; private set; }
        public DateTime? LastRefuelAt { get; private set; }

        public void ApplyBlockAll()
        {
            // Order matters: blocked absorbs active before active is zeroed. For example, 3 active
            // and 2 blocked become 0 active and 5 blocked.
            CardsBlocked += CardsActive;
            CardsActive = 0;
        }

        public void ApplyUnblockAll()
        {
            CardsActive += CardsBlocked;
            CardsBlocked = 0;
        }

        public static FuelCardGroup Create(
            int id,
            string name,
            string description,
            int cardsActive,
            int cardsBlocked,
            int weekSpentX100,
            int monthSpentX100,
            DateTime? lastRefuelAt)
        {
            // weekSpentX100 of 12345 becomes 123.45, stored as a double and so only approximately.
            var group = new FuelCardGroup {
                Id = id,
                Name = name,
                Description = description,
                CardsActive = cardsActive,
                CardsBlocked = cardsBlocked,
                WeekSpent = weekSpentX100 * 0.01,
                MonthSpent = monthSpentX100 * 0.01,
                LastRefuelAt = lastRefuelAt
            };
            return group;
        }
    }
}
