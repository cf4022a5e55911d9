/*
 * Constant string keys for grid and list views, written as an area and a kind joined by a colon,
 * such as fuel-events:journal. Using these constants keeps each key spelled the same wherever it
 * is referenced.
 */
namespace Dalrilin.UI
{
    public static class GridKeys
    {
        public const string EquipmentTree = "equipment:tree";
        public const string DriversTree = "drivers:tree";
        public const string TrailersTree = "trailers:tree";
        public const string FuelCardGroupsList = "fuel-card-groups:list";
        public const string FuelPoliciesList = "fuel-policies:list";
        public const string FuelCardsList = "fuel-cards:list";
        public const string FuelEventsJournal = "fuel-events:journal";
    }
}
