/*
 * Presents one refuel event and its fuel card as a flat row, with read-only properties that read
 * the event and its details afresh on every access.
 */
using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Administration
{
    public class FuelTransactionRow
    {
        public RefuelEvent Event { get; }
        public FuelCard Card { get; }

        public System.DateTime Time => Event.Time;
        public string CardNumber => Event.Details.CardNumber;
        /// <summary>
        /// Null when the event has no equipment.
        /// </summary>
        public string Equipment => Event.Equipment?.ToString();
        public string IdentCard => Event.Details.IdentCard;
        public string Driver => Event.Driver?.ToString();
        /// <summary>
        /// Uses the dispenser label, else the POS brand, else the provider; null if all three are
        /// missing.
        /// </summary>
        public string Site => Event.Dispenser?.Label ?? Event.Details.PosBrand ?? Event.Details.Provider;
        public string Product => Event.Details.Product;
        public double Volume => Event.Details.Volume;
        public double? Totalizer => Event.Details.Totalizer;
        public double? Price => Event.Details.Price;
        public double? Amount => Event.Details.Amount;
        public string Address => Event.Details.Address;
        public string Description => Event.Details.Description;


        /// <summary>
        /// Event and its Details must be non-null, or most property reads throw; Card feeds no
        /// property.
        /// </summary>
        public FuelTransactionRow(RefuelEvent refuelEvent, FuelCard fuelCard)
        {
            Event = refuelEvent;
            Card = fuelCard;
        }
    }
}
