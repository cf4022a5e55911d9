/*
 * Writes fuel cards to PostgreSQL through stored procedures: create, update, delete, block by card
 * ids or by group, patch usage rules and set an override. Each method opens its own connection
 * from the factory, builds a stored-procedure command, binds typed parameters by name and disposes
 * both on exit. Calls share no state and need no order. Methods that act on several cards pass the
 * ids as a one-dimensional integer array parameter.
 */
using System;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Repository
{
    public sealed class FuelCardCommands : IFuelCardCommands
    {
        private readonly ISqlConnectionFactory _connectionFactory;

        public FuelCardCommands(ISqlConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        /// <summary>
        /// Returns the same object it was given, with Id filled in from the procedure's single
        /// result value; the other fields are sent unchanged.
        /// </summary>
        public FuelCard Create(FuelCard fuelCard)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "add_fuel_card", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = fuelCard.GroupId;
                command.Parameters.Add("p_policy_id", PgSqlType.Int).Value = fuelCard.PolicyId;
                command.Parameters.Add("p_card_number", PgSqlType.Text).Value = fuelCard.Number;
                command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = fuelCard.EquipmentId;
                command.Parameters.Add("p_driver_id", PgSqlType.Int).Value = fuelCard.DriverId;
                command.Parameters.Add("p_description", PgSqlType.Text).Value = fuelCard.Description;
                // Features is cast to short to match the SmallInt parameter type, and Update uses
                // the same cast.
                command.Parameters.Add("p_features", PgSqlType.SmallInt).Value = ((short)fuelCard.Features);

                // ExecuteScalar yields the first column of the first row; Convert.ToInt32 gives 0
                // for a null reference and throws if the value can't be converted.
                object value = command.ExecuteScalar();
                fuelCard.Id = Convert.ToInt32(value);
            }

            return fuelCard;
        }

        public void Update(FuelCard fuelCard)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "edit_fuel_card", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                // Update sends the id plus every writable field, so the procedure receives the
                // whole card rather than only the changed fields.
                command.Parameters.Add("p_card_id", PgSqlType.Int).Value = fuelCard.Id;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = fuelCard.GroupId;
                command.Parameters.Add("p_policy_id", PgSqlType.Int).Value = fuelCard.PolicyId;
                command.Parameters.Add("p_card_number", PgSqlType.Text).Value = fuelCard.Number;
                command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = fuelCard.EquipmentId;
                command.Parameters.Add("p_driver_id", PgSqlType.Int).Value = fuelCard.DriverId;
                command.Parameters.Add("p_description", PgSqlType.Text).Value = fuelCard.Description;
                command.Parameters.Add("p_features", PgSqlType.SmallInt).Value = ((short)fuelCard.Features);

                command.ExecuteNonQuery();
            }
        }

        public void Delete(int[] fuelCardIds)
        {
            // PgSqlArray is built from an object array, so the ints are boxed first;
            // Array.ConvertAll throws ArgumentNullException on a null input, and an empty input
            // gives a zero-length array.
            object[] ids = Array.ConvertAll(fuelCardIds, id => (object)id);

            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "delete_fuel_cards", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                // Rank 1 with lengths { ids.Length } describes a flat list; for ids {4, 9} this is
                // one dimension of length 2.
                command.Parameters.Add("p_card_ids", PgSqlType.Array).Value = new PgSqlArray(ids, PgSqlType.Int, 1, new int[] { ids.Length });

                command.ExecuteNonQuery();
            }
        }

        public void SetBlock(int[] fuelCardIds, DateTime? blockedAt, DateTime? blockedUntil)
        {
            object[] ids = Array.ConvertAll(fuelCardIds, id => (object)id);

            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "set_fuel_cards_block", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_card_ids", PgSqlType.Array).Value = new PgSqlArray(ids, PgSqlType.Int, 1, new int[] { ids.Length });
                // Both timestamps are bound as given, null included, and their order isn't checked
                // here.
                command.Parameters.Add("p_blocked_at", PgSqlType.TimeStampTZ).Value = blockedAt;
                command.Parameters.Add("p_blocked_until", PgSqlType.TimeStampTZ).Value = blockedUntil;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Works like SetBlock but selects the cards by a single group id instead of a list of card
        /// ids.
        /// </summary>
        public void SetBlockByGroup(int groupId, DateTime? blockedAt, DateTime? blockedUntil)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "set_fuel_cards_block_by_group", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = groupId;
                command.Parameters.Add("p_blocked_at", PgSqlType.TimeStampTZ).Value = blockedAt;
                command.Parameters.Add("p_blocked_until", PgSqlType.TimeStampTZ).Value = blockedUntil;

                command.ExecuteNonQuery();
            }
        }

        public void SetUsageRules(int[] fuelCardIds, FuelCardUsageRulesPatch patch)
        {
            object[] ids = Array.ConvertAll(fuelCardIds, id => (object)id);

            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "set_fuel_cards_usage_rules", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_card_ids", PgSqlType.Array).Value = new PgSqlArray(ids, PgSqlType.Int, 1, new int[] { ids.Length });
                // Each patched field is sent as an apply flag plus a value, so fields left alone
                // can be told apart from fields being set. For example, a patch applying only
                // PolicyId 3 sends p_apply_policy_id true with 3, and false flags for group and
                // features.
                command.Parameters.Add("p_apply_group_id", PgSqlType.Boolean).Value = patch.GroupId.Apply;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = patch.GroupId.Value;
                command.Parameters.Add("p_apply_policy_id", PgSqlType.Boolean).Value = patch.PolicyId.Apply;
                command.Parameters.Add("p_policy_id", PgSqlType.Int).Value = patch.PolicyId.Value;
                command.Parameters.Add("p_apply_features", PgSqlType.Boolean).Value = patch.Features.Apply;
                // The cast to short? keeps a null Features value null instead of failing.
                command.Parameters.Add("p_features", PgSqlType.SmallInt).Value = ((short?)patch.Features.Value);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A null delta clears the override; the expiry is passed through unchanged.
        /// </summary>
        public void SetOverride(int fuelCardId, int? overrideDeltaX100, DateTime? overrideExpiresAt)
        {
            using (PgSqlConnection connection = _connectionFactory.OpenConnection())
            using (PgSqlCommand command = new PgSqlCommand(
                "set_fuel_card_override", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add("p_card_id", PgSqlType.Int).Value = fuelCardId;
                // The delta is sent as the raw integer with no scaling, and the expiry is sent as
                // given.
                command.Parameters.Add("p_override_delta_x100", PgSqlType.Int).Value = overrideDeltaX100;
                command.Parameters.Add("p_override_expires_at", PgSqlType.TimeStampTZ).Value = overrideExpiresAt;

                command.ExecuteNonQuery();
            }
        }
    }
}
