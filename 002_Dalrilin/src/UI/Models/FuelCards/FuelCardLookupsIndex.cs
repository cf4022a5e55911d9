/*
 * Read-only lookup tables for the fuel card screens, built once through Create from groups,
 * policies, equipment and drivers. Each source array is kept for list display, and an id-keyed
 * dictionary is built beside it for fast name resolution. Setters are private, so Create is the
 * only way to fill an instance.
 */
using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Models.FuelCards
{
    /// <summary>
    /// Быстрые индексы по справочным данным для <see cref="FuelCardsModel"/>.
    /// </summary>
    public sealed class FuelCardLookupsIndex
    {
        public FuelCardGroup[] CardGroups { get; private set; }
        public FuelPolicy[] FuelPolicies { get; private set; }
        public Equipment[] Equipments { get; private set; }
        public Driver[] Drivers { get; private set; }

        public Dictionary<int, FuelCardGroup> GroupsById { get; private set; }
        public Dictionary<int, FuelPolicy> PoliciesById { get; private set; }
        public Dictionary<int, Equipment> EquipmentsById { get; private set; }
        public Dictionary<int, Driver> DriversById { get; private set; }

        public static FuelCardLookupsIndex Create(
            FuelCardGroup[] groups,
            FuelPolicy[] policies,
            Equipment[] equipments,
            Driver[] drivers)
        {
            // Null arrays become empty ones so callers can iterate without checks, and every
            // dictionary is created up front, so no property is null after Create.
            var index = new FuelCardLookupsIndex
            {
                CardGroups = groups ?? new FuelCardGroup[0],
                FuelPolicies = policies ?? new FuelPolicy[0],
                Equipments = equipments ?? new Equipment[0],
                Drivers = drivers ?? new Driver[0],

                GroupsById = new Dictionary<int, FuelCardGroup>(),
                PoliciesById = new Dictionary<int, FuelPolicy>(),
                EquipmentsById = new Dictionary<int, Equipment>(),
                DriversById = new Dictionary<int, Driver>()
            };

            // Null entries are skipped in the dictionaries but stay in the arrays. With duplicate
            // ids the indexer assignment lets the later entry win instead of throwing; for
            // example, two groups with Id 5 leave the second one under key 5.
            if (groups != null)
            {
                foreach (FuelCardGroup g in groups)
                {
                    if (g != null)
                        index.GroupsById[g.Id] = g;
                }
            }

            if (policies != null)
            {
                foreach (FuelPolicy p in policies)
                {
                    if (p != null)
                        index.PoliciesById[p.Id] = p;
                }
            }

            if (equipments != null)
            {
                foreach (Equipment e in equipments)
                {
                    // Equipment and driver ids are cast to int to fit the int-keyed dictionaries.
                    if (e != null)
                        index.EquipmentsById[(int)e.Id] = e;
                }
            }

            if (drivers != null)
            {
                foreach (Driver d in drivers)
                {
                    if (d != null)
                        index.DriversById[(int)d.Id] = d;
                }
            }

            return index;
        }
    }
}
