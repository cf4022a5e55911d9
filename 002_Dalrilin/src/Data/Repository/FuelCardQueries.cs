/*
 * Reads every fuel card as a FuelCardSnapshot from one stored procedure call. The method opens a
 * connection from the factory, runs the procedure, resolves each column's position once and maps
 * every row through named arguments of FuelCardSnapshot.Create. It only reads and keeps no state
 * between calls.
 */
using System.Collections.Generic;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;

namespace Dalrilin.Data.Repository
{
    public sealed  class FuelCardQueries : IFuelCardQueries
    {
        private readonly ISqlConnectionFactory _connectionFactory;

        public FuelCardQueries(ISqlConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        /// <summary>
        /// A new list is built on each call; when there are no rows the result is an empty list,
        /// not null.
        /// </summary>
        public List<FuelCardSnapshot> GetAll()
        {
            List<FuelCardSnapshot> cards = new List<FuelCardSnapshot>();
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "get_fuel_cards", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                using (PgSqlDataReader reader = command.ExecuteReader())
                {
                    // Ordinals are resolved once before reading; GetOrdinal throws if the
                    // procedure no longer returns a column with one of these names.
                    int cardIdOrdinal = reader.GetOrdinal("card_id");
                    int groupIdOrdinal = reader.GetOrdinal("group_id");
                    int providerTypeOrdinal = reader.GetOrdinal("provider_type");
                    int policyIdOrdinal = reader.GetOrdinal("policy_id");
                    int cardNumberOrdinal = reader.GetOrdinal("card_number");
                    int equipmentIdOrdinal = reader.GetOrdinal("equipment_id");
                    int driverIdOrdinal = reader.GetOrdinal("driver_id");
                    int descriptionOrdinal = reader.GetOrdinal("description");
                    int featuresOrdinal = reader.GetOrdinal("features");
                    int blockedAtOrdinal = reader.GetOrdinal("blocked_at");
                    int blockedUntilOrdinal = reader.GetOrdinal("blocked_until");
                    int createdAtOrdinal = reader.GetOrdinal("created_at");
                    int weekSpentOrdinal = reader.GetOrdinal("week_spent_x100");
                    int monthSpentOrdinal = reader.GetOrdinal("month_spent_x100");
                    int overrideDeltaOrdinal = reader.GetOrdinal("override_delta_x100");
                    int overrideExpiresOrdinal = reader.GetOrdinal("override_expires_at");
                    int weekRemainingOrdinal = reader.GetOrdinal("week_remaining_x100");
                    int monthRemainingOrdinal = reader.GetOrdinal("month_remaining_x100");
                    int lastRefuelOrdinal = reader.GetOrdinal("last_refuel_at");

                    while (reader.Read())
                    {
                        // Named arguments keep each column paired with its parameter regardless of
                        // parameter order. Id, number, features, created time and both spent
                        // totals use non-null getters and throw on NULL. Group, policy, equipment,
                        // driver, provider type, description, block times, override and remaining
                        // values may be NULL. The provider type is handed to Create as an unparsed
                        // string, and features is read as a 16-bit value, matching the SmallInt
                        // used when cards are written.
                        FuelCardSnapshot card = FuelCardSnapshot.Create(
                            id: reader.GetInt32(cardIdOrdinal),
                            groupId: reader.GetNullableValue<int?>(groupIdOrdinal),
                            policyId: reader.GetNullableValue<int?>(policyIdOrdinal),
                            equipmentId: reader.GetNullableValue<int?>(equipmentIdOrdinal),
                            driverId: reader.GetNullableValue<int?>(driverIdOrdinal),
                            rawProviderType: reader.GetNullableValue<string>(providerTypeOrdinal),
                            number: reader.GetString(cardNumberOrdinal),
                            description: reader.GetNullableValue<string>(descriptionOrdinal),
                            features: reader.GetInt16(featuresOrdinal),
                            blockedAt: reader.GetNullableValue<System.DateTime?>(blockedAtOrdinal),
                            blockedUntil: reader.GetNullableValue<System.DateTime?>(blockedUntilOrdinal),
                            createdAt: reader.GetDateTime(createdAtOrdinal),
                            weekSpentX100: reader.GetInt32(weekSpentOrdinal),
                            monthSpentX100: reader.GetInt32(monthSpentOrdinal),
                            overrideDeltaX100: reader.GetNullableValue<int?>(overrideDeltaOrdinal),
                            overrideExpiresAt: reader.GetNullableValue<System.DateTime?>(overrideExpiresOrdinal),
                            weekRemainingX100: reader.GetNullableValue<int?>(weekRemainingOrdinal),
                            monthRemainingX100: reader.GetNullableValue<int?>(monthRemainingOrdinal),
                            lastRefuelAt: reader.GetNullableValue<System.DateTime?>(lastRefuelOrdinal));

                        cards.Add(card);
                    }
                }
            }

            return cards;
        }
    }
}
