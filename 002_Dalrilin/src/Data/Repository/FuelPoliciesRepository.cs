/*
 * Stores and reads fuel policies, which hold liter limits and day and hour bitmaps, in PostgreSQL
 * through stored procedures. Create, Update and Delete each open their own connection from the
 * factory and run one procedure with named parameters. GetAll maps the policy listing, including a
 * card count per policy, into FuelPolicy objects. Calls share no state and need no order.
 */
using System.Collections.Generic;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;

namespace Dalrilin.Data.Repository
{
    public sealed class FuelPoliciesRepository : IFuelPoliciesRepository
    {
        private readonly ISqlConnectionFactory _connectionFactory;

        public FuelPoliciesRepository(ISqlConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        /// <summary>
        /// Returns the given instance with Id set from the procedure's scalar result;
        /// Convert.ToInt32 turns a null reference into 0.
        /// </summary>
        public FuelPolicy Create(FuelPolicy fuelPolicy)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "add_fuel_policy", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_name", PgSqlType.Text).Value = fuelPolicy.Name;
                command.Parameters.Add("p_max_liters_per_tx", PgSqlType.SmallInt).Value = fuelPolicy.MaxLitersPerTx;
                command.Parameters.Add("p_week_liters", PgSqlType.Int).Value = fuelPolicy.WeekLiters;
                command.Parameters.Add("p_month_liters", PgSqlType.Int).Value = fuelPolicy.MonthLiters;
                command.Parameters.Add("p_allow_days", PgSqlType.SmallInt).Value = fuelPolicy.AllowDays;
                command.Parameters.Add("p_allow_hours", PgSqlType.Int).Value = fuelPolicy.AllowHours;

                object value = command.ExecuteScalar();
                fuelPolicy.Id = System.Convert.ToInt32(value);
            }

            return fuelPolicy;
        }

        public void Update(FuelPolicy fuelPolicy)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "edit_fuel_policy", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                // Update sends the id together with every field on each call, not only the fields
                // that changed.
                command.Parameters.Add("p_policy_id", PgSqlType.Int).Value = fuelPolicy.Id;
                command.Parameters.Add("p_name", PgSqlType.Text).Value = fuelPolicy.Name;
                command.Parameters.Add("p_max_liters_per_tx", PgSqlType.SmallInt).Value = fuelPolicy.MaxLitersPerTx;
                command.Parameters.Add("p_week_liters", PgSqlType.Int).Value = fuelPolicy.WeekLiters;
                command.Parameters.Add("p_month_liters", PgSqlType.Int).Value = fuelPolicy.MonthLiters;
                // The days value is cast to short and the hours value to int to match the SmallInt
                // and Int parameter types.
                command.Parameters.Add("p_allow_days", PgSqlType.SmallInt).Value = ((short)fuelPolicy.AllowDays);
                command.Parameters.Add("p_allow_hours", PgSqlType.Int).Value = ((int)fuelPolicy.AllowHours);

                command.ExecuteNonQuery();
            }
        }

        public void Delete(int[] fuelPolicyIds)
        {
            // Ids are boxed into an object array for PgSqlArray; a null input throws in
            // Array.ConvertAll, and an empty one sends a zero-length array.
            object[] ids = System.Array.ConvertAll(fuelPolicyIds, id => (object)id);

            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "delete_fuel_policies", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_policy_ids", PgSqlType.Array).Value = new PgSqlArray(ids, PgSqlType.Int, 1, new int[] { ids.Length });

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds a new list on each call, which is empty rather than null when no policies are
        /// returned.
        /// </summary>
        public List<FuelPolicy> GetAll()
        {
            List<FuelPolicy> policies = new List<FuelPolicy>();
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "get_fuel_policies", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                using (PgSqlDataReader reader = command.ExecuteReader())
                {
                    // Ordinals for five columns are cached before the loop, while the three liter
                    // limits are looked up by column name on every row.
                    int idOrdinal = reader.GetOrdinal("policy_id");
                    int nameOrdinal = reader.GetOrdinal("policy_name");
                    int daysOrdinal = reader.GetOrdinal("allow_days_bitmap");
                    int hoursOrdinal = reader.GetOrdinal("allow_hours_bitmap");
                    int cardsOrdinal = reader.GetOrdinal("cards_count");

                    while (reader.Read())
                    {
                        // The liter limits may be NULL and are passed on as nullable values; the
                        // id, name, both bitmaps and the card count must be non-NULL or their
                        // getters throw.
                        FuelPolicy policy = FuelPolicy.Create(
                            reader.GetInt32(idOrdinal),
                            reader.GetString(nameOrdinal),
                            reader.GetNullableValue<short?>("max_liters_per_tx"),
                            reader.GetNullableValue<int?>("week_liters"),
                            reader.GetNullableValue<int?>("month_liters"),
                            reader.GetInt16(daysOrdinal),
                            reader.GetInt32(hoursOrdinal),
                            reader.GetInt32(cardsOrdinal));

                        policies.Add(policy);
                    }
                }
            }

            return policies;
        }
    }
}
