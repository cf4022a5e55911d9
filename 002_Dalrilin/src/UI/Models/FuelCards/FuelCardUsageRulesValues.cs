using Dalrilin.Domain.Model;

namespace Dalrilin.UI.Models.FuelCards
{
    /// <summary>
    /// Значения для применения правил учёта выбранных топливных карт.
    /// Каждый флаг Apply* определяет, будет ли соответствующее поле обновлено у всех затронутых карт.
    /// </summary>
    public sealed class FuelCardUsageRulesValues
    {
        /// <summary>
        /// If an Apply flag is false, its value is ignored even when set, so a null GroupId with
        /// ApplyGroup true clears the group.
        /// </summary>
        public bool ApplyGroup { get; set; }
        public int? GroupId { get; set; }

        public bool ApplyPolicy { get; set; }
        public int? PolicyId { get; set; }

        public bool ApplyFeatures { get; set; }
        public FuelCardFeatures? Features { get; set; }
    }
}
