using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Название техники для полей и таблиц.
    /// </summary>
    public static class EquipmentFormatter
    {
        /// <summary>
        /// Name and label as Equipment.ToString joins them; no equipment gives an empty string.
        /// </summary>
        public static string ToDisplayText(Equipment equipment)
        {
            return equipment?.ToString() ?? "";
        }
    }
}
