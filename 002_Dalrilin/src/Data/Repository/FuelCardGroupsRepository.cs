/*
 * Stores and reads fuel card groups in PostgreSQL through stored procedures. Create, Update and
 * Delete each open a connection from the factory, bind named parameters and run one procedure.
 * GetAll reads the group listing, with card counts, spending totals and last refuel time, into
 * FuelCardGroup objects. No state is kept between calls, so they can run in any order.
 */
using System.Collections.Generic;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;

namespace Dalrilin.Data.Repository
{
    public sealed class FuelCardGroupsRepository : IFuelCardGroupsRepository
    {
        private readonly ISqlConnectionFactory _connectionFactory;

        public FuelCardGroupsRepository(ISqlConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        /// <summary>
        /// Returns the given instance with Id set from the procedure's scalar result;
        /// Convert.ToInt32 turns a null reference into 0.
        /// </summary>
        public FuelCardGroup Create(FuelCardGroup fuelCardGroup)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "add_fuel_card_group", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_name", PgSqlType.Text).Value = fuelCardGroup.Name;
                command.Parameters.Add("p_description", PgSqlType.Text).Value = fuelCardGroup.Description;

                object value = command.ExecuteScalar();
                fuelCardGroup.Id = System.Convert.ToInt32(value);
            }

            return fuelCardGroup;
        }

        public void Update(FuelCardGroup fuelCardGroup)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "edit_group", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = fuelCardGroup.Id;
                // Parent id and properties are always sent as null; only the id, name and
                // description come from the group.
                command.Parameters.Add("p_parent_id", PgSqlType.Int).Value = null;
                command.Parameters.Add("p_group_name", PgSqlType.Text).Value = fuelCardGroup.Name;
                command.Parameters.Add("p_group_description", PgSqlType.Text).Value = fuelCardGroup.Description;
                command.Parameters.Add("p_group_properties", PgSqlType.Text).Value = null;

                command.ExecuteNonQuery();
            }
        }

        public void Delete(int[] fuelCardGroupIds)
        {
            // Ids are boxed into an object array for PgSqlArray, and an empty input still sends a
            // zero-length one-dimensional array.
            object[] ids = System.Array.ConvertAll(fuelCardGroupIds, id => (object)id);

            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "delete_groups", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_group_ids", PgSqlType.Array).Value = new PgSqlArray(ids, PgSqlType.Int, 1, new int[] { ids.Length });

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds a new list on each call, which is empty rather than null when the procedure
        /// returns no rows.
        /// </summary>
        public List<FuelCardGroup> GetAll()
        {
            List<FuelCardGroup> groups = new List<FuelCardGroup>();
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "get_fuel_card_groups", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                using (PgSqlDataReader reader = command.ExecuteReader())
                {
                    // Column positions are looked up once before the loop so each row is read by
                    // index; GetOrdinal throws here, before any row is read, if a named column is
                    // absent.
                    int idOrdinal = reader.GetOrdinal("group_id");
                    int nameOrdinal = reader.GetOrdinal("group_name");
                    int descriptionOrdinal = reader.GetOrdinal("description");
                    int cardsActiveOrdinal = reader.GetOrdinal("cards_active");
                    int cardsBlockedOrdinal = reader.GetOrdinal("cards_blocked");
                    int weekSpentOrdinal = reader.GetOrdinal("week_spent_x100");
                    int monthSpentOrdinal = reader.GetOrdinal("month_spent_x100");
                    int lastRefuelOrdinal = reader.GetOrdinal("last_refuel_at");

                    while (reader.Read())
                    {
                        // Id, name, both card counts and both spending totals are read with
                        // non-null getters, so a NULL in those columns throws; only the
                        // description and the last refuel time may be NULL.
                        FuelCardGroup group = FuelCardGroup.Create(
                            reader.GetInt32(idOrdinal),
                            reader.GetString(nameOrdinal),
                            reader.GetNullableValue<string>(descriptionOrdinal),
                            reader.GetInt32(cardsActiveOrdinal),
                            reader.GetInt32(cardsBlockedOrdinal),
                            reader.GetInt32(weekSpentOrdinal),
                            reader.GetInt32(monthSpentOrdinal),
                            reader.GetNullableValue<System.DateTime?>(lastRefuelOrdinal));

                        groups.Add(group);
                    }
                }
            }

            return groups;
        }
    }
}
