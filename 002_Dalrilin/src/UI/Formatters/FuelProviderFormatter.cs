using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Название поставщика топлива.
    /// </summary>
    public static class FuelProviderFormatter
    {
        /// <summary>
        /// No provider means an EasyFuel card or dispenser, so null is shown as EasyFuel.
        /// </summary>
        public static string ToDisplayText(FuelProvider? provider)
        {
            return EnumFormatter.ToDisplayText(provider ?? FuelProvider.EasyFuel);
        }
    }
}
