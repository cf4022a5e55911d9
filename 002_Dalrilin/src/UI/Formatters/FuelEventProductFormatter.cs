using Dalrilin.Domain.Model;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Вид топлива события ГСМ.
    /// </summary>
    public static class FuelEventProductFormatter
    {
        /// <summary>
        /// The product name as the provider sent it wins; without it the product id is shown as
        /// its FuelProductKind, for example 5 gives "АИ-95".
        /// </summary>
        public static string Resolve(FuelEventRow row)
        {
            FuelEventDetails d = row?.Details;
            if (d == null) return "";
            if (!string.IsNullOrEmpty(d.Product)) return d.Product;
            if (!d.ProductId.HasValue) return "";

            return EnumFormatter.ToDisplayText((FuelProductKind)d.ProductId.Value);
        }
    }
}
