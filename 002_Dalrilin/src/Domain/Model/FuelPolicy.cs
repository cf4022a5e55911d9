/*
 * Fuel usage policy with liter limits and bitmaps of allowed days and hours. Create checks both
 * bitmaps before building the object and sets CardsCount, which nothing else can write.
 */
namespace Dalrilin.Domain.Model
{
    public sealed class FuelPolicy
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public short? MaxLitersPerTx { get; set; }
        public int? WeekLiters { get; set; }
        public int? MonthLiters { get; set; }

        public AllowedDays AllowDays { get; set; }
        public AllowedHours AllowHours { get; set; }
        public int CardsCount { get; private set; }

        public static FuelPolicy Create(
            int id,
            string name,
            short? maxLitersPerTx,
            int? weekLiters,
            int? monthLiters,
            short allowDays,
            int allowHours,
            int cardsCount) {
            // Only the low 7 bits may be set: 127 passes and 128 throws, and a negative short also
            // fails because it sign-extends into the mask.
            if ((allowDays & 0xFF80) > 0) throw new System.Data.DataException($"Invalid allowed days bitmap: {allowDays}");
            // Only the low 24 bits may be set: 0x00FFFFFF passes, while 0x01000000 or any negative
            // value throws.
            if ((allowHours & 0xFF000000) > 0) throw new System.Data.DataException($"Invalid allowed hours bitmap: {allowHours}");
            var row = new FuelPolicy {
                Id = id,
                Name = name,
                MaxLitersPerTx = maxLitersPerTx,
                WeekLiters = weekLiters,
                MonthLiters = monthLiters,
                AllowDays = (AllowedDays) allowDays,
                AllowHours = (AllowedHours) allowHours,
                CardsCount = cardsCount
            };
            return row;
        }
    }
}
