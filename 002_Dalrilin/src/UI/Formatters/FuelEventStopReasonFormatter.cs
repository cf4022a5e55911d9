using Dalrilin.Domain.Model;
using Dalrilin.UI.Models.FuelEvents;

namespace Dalrilin.UI.Formatters
{
    /// <summary>
    /// Причина остановки отпуска топлива на ТРК.
    /// </summary>
    public static class FuelEventStopReasonFormatter
    {
        /// <summary>
        /// The dispenser's code as its TopazStopReason text; a code with no member (such as 10)
        /// is shown as the number.
        /// </summary>
        public static string Resolve(FuelEventRow row)
        {
            short? code = row?.Details?.StopReason;
            if (!code.HasValue) return "";

            return EnumFormatter.ToDisplayText((TopazStopReason)code.Value);
        }
    }
}
