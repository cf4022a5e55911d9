/*
 * Lookup tables for the fuel event screens, built once through Create from card groups, card
 * snapshots, equipment and drivers. Besides the id-keyed maps, it indexes cards by number and
 * drivers by code. This is the index that FuelEventRowMapper passes to its resolvers when filling
 * names and the missing-card flags. Private setters leave Create as the only way to fill an
 * instance.
 */
using System;
using System.Collections.Generic;

using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Models.FuelEvents
{
    /// <summary>
    /// Быстрые индексы по списочным данным для <see cref="FuelEventsModel"/>.
    /// </summary>
    public sealed class FuelEventLookupsIndex
    {
        public FuelCardGroup[] CardGroups { get; private set; }
        public FuelCardSnapshot[] FuelCards { get; private set; }
        public Equipment[] Equipments { get; private set; }
        public Driver[] Drivers { get; private set; }

        public Dictionary<int, FuelCardGroup> GroupsById { get; private set; }
        public Dictionary<string, FuelCardSnapshot> FuelCardsByNumber { get; private set; }
        public Dictionary<int, Equipment> EquipmentsById { get; private set; }
        public Dictionary<int, Driver> DriversById { get; private set; }
        public Dictionary<string, Driver> DriversByCode { get; private set; }

        public static FuelEventLookupsIndex Create(
            FuelCardGroup[] groups,
            FuelCardSnapshot[] fuelCards,
            Equipment[] equipments,
            Driver[] drivers)
        {
            // Null source arrays become empty arrays and every dictionary is created up front, so
            // no property is null after Create.
            var index = new FuelEventLookupsIndex
            {
                CardGroups = groups ?? new FuelCardGroup[0],
                FuelCards = fuelCards ?? new FuelCardSnapshot[0],
                Equipments = equipments ?? new Equipment[0],
                Drivers = drivers ?? new Driver[0],

                GroupsById = new Dictionary<int, FuelCardGroup>(),
                FuelCardsByNumber = new Dictionary<string, FuelCardSnapshot>(StringComparer.OrdinalIgnoreCase),
                EquipmentsById = new Dictionary<int, Equipment>(),
                DriversById = new Dictionary<int, Driver>(),
                DriversByCode = new Dictionary<string, Driver>(StringComparer.OrdinalIgnoreCase)
            };

            // Null groups are skipped; a repeated id overwrites the earlier entry rather than
            // throwing.
            if (groups != null)
            {
                foreach (FuelCardGroup g in groups)
                {
                    if (g != null)
                        index.GroupsById[g.Id] = g;
                }
            }

            if (fuelCards != null)
            {
                foreach (FuelCardSnapshot c in fuelCards)
                {
                    // Card numbers compare with OrdinalIgnoreCase, so "ab12" and "AB12" share one
                    // key and the later card wins; null or empty numbers stay in FuelCards but are
                    // left out of the map.
                    if (c != null && !string.IsNullOrEmpty(c.Number))
                        index.FuelCardsByNumber[c.Number] = c;
                }
            }

            if (equipments != null)
            {
                foreach (Equipment e in equipments)
                {
                    if (e != null)
                        index.EquipmentsById[(int)e.Id] = e;
                }
            }

            if (drivers != null)
            {
                foreach (Driver d in drivers)
                {
                    // A driver with a null or empty Code is indexed by id only. Codes also match
                    // case-insensitively, and a later driver replaces an earlier one with the same
                    // code.
                    if (d != null)
                    {
                        index.DriversById[(int)d.Id] = d;
                        if (!string.IsNullOrEmpty(d.Code))
                            index.DriversByCode[d.Code] = d;
                    }
                }
            }

            return index;
        }
    }
}
