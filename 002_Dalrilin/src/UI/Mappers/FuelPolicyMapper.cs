/*
 * Copies name, per-transaction, weekly and monthly liters, and allowed days and hours between
 * FuelPolicyEditValues and FuelPolicy: ToNewFuelPolicy for creation, ApplyTo to overwrite an
 * existing policy, ToValues to fill the form.
 */
using Dalrilin.Domain.Model;
using Dalrilin.UI.Models;

namespace Dalrilin.UI.Mappers
{
    public static class FuelPolicyMapper
    {
        public static FuelPolicy ToNewFuelPolicy(this FuelPolicyEditValues values)
        {
            // No null checks are made in this class, so a null argument to any method throws
            // NullReferenceException; Id is left unset on the new policy.
            return new FuelPolicy
            {
                Name = values.Name,
                MaxLitersPerTx = values.MaxLitersPerTx,
                WeekLiters = values.WeekLiters,
                MonthLiters = values.MonthLiters,
                AllowDays = values.AllowDays,
                AllowHours = values.AllowHours
            };
        }

        public static void ApplyTo(this FuelPolicyEditValues values, FuelPolicy policy)
        {
            policy.Name = values.Name;
            policy.MaxLitersPerTx = values.MaxLitersPerTx;
            policy.WeekLiters = values.WeekLiters;
            policy.MonthLiters = values.MonthLiters;
            policy.AllowDays = values.AllowDays;
            policy.AllowHours = values.AllowHours;
        }

        /// <summary>
        /// Copies the same six fields as ApplyTo, so a ToValues then ApplyTo round trip leaves the
        /// policy unchanged.
        /// </summary>
        public static FuelPolicyEditValues ToValues(this FuelPolicy policy)
        {
            return new FuelPolicyEditValues
            {
                Name = policy.Name,
                MaxLitersPerTx = policy.MaxLitersPerTx,
                WeekLiters = policy.WeekLiters,
                MonthLiters = policy.MonthLiters,
                AllowDays = policy.AllowDays,
                AllowHours = policy.AllowHours
            };
        }
    }
}
