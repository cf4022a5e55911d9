/*
 * Stores and loads fuel events through PostgreSQL stored procedures, taking an open connection
 * from the factory for each call and disposing it before returning. Event details travel as a JSON
 * text payload. One static settings object is used both for writing in Create and Update and for
 * reading in GetByPeriod, so property names agree in both directions. Batch edits and deletes pass
 * event ids as a one-dimensional integer array. Reading checks every row, and an unknown kind or a
 * missing, malformed or null payload aborts the whole read with a DataException that names the
 * event id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;

namespace Dalrilin.Data.Repository
{
    public class FuelEventsRepository : IFuelEventsRepository
    {
        /// <summary>
        /// Properties are written in snake case, for example FuelVolume becomes "fuel_volume", and
        /// null properties are left out of the payload. On read, a missing property keeps the value
        /// the object is constructed with. Changing the naming strategy would stop stored payloads
        /// from mapping back.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
            NullValueHandling = NullValueHandling.Ignore
        };

        private readonly ISqlConnectionFactory _connectionFactory;

        public FuelEventsRepository(ISqlConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        /// <summary>
        /// Only group, equipment, driver, time and the serialized Details are sent. The procedure's
        /// scalar result becomes the new Id on the same object that is returned.
        /// </summary>
        public FuelEvent Create(FuelEvent fuelEvent)
        {
            using (var connection = _connectionFactory.OpenConnection())
            using (var command = new PgSqlCommand("add_fuel_event", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = fuelEvent.GroupId;
                command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = fuelEvent.EquipmentId;
                command.Parameters.Add("p_driver_id", PgSqlType.Int).Value = fuelEvent.DriverId;
                command.Parameters.Add("p_time", PgSqlType.TimeStampTZ).Value = fuelEvent.Time;
                command.Parameters.Add("p_payload", PgSqlType.Text).Value =
                    JsonConvert.SerializeObject(fuelEvent.Details, SerializerSettings);

                var value = command.ExecuteScalar();
                // If the procedure returns no row, ExecuteScalar yields null and Convert.ToInt32
                // gives 0. A DBNull result throws InvalidCastException instead.
                fuelEvent.Id = Convert.ToInt32(value);
            }
            return fuelEvent;
        }

        public void Update(FuelEvent fuelEvent)
        {
            using (var connection = _connectionFactory.OpenConnection())
            using (var command = new PgSqlCommand("edit_fuel_event", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // The same fields as in Create plus the event id are sent, and the payload is
                // re-serialized in full, so the stored details are replaced rather than merged.
                command.Parameters.Add("p_event_id", PgSqlType.Int).Value = fuelEvent.Id;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = fuelEvent.GroupId;
                command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = fuelEvent.EquipmentId;
                command.Parameters.Add("p_driver_id", PgSqlType.Int).Value = fuelEvent.DriverId;
                command.Parameters.Add("p_time", PgSqlType.TimeStampTZ).Value = fuelEvent.Time;
                command.Parameters.Add("p_payload", PgSqlType.Text).Value =
                    JsonConvert.SerializeObject(fuelEvent.Details, SerializerSettings);

                command.ExecuteNonQuery();
            }
        }

        public void BindingsEdit(int[] fuelEventIds, FuelEventBindingsPatch patch)
        {
            // PgSqlArray takes an object array, so each id is boxed. For example, {5, 9} becomes a
            // one-dimensional array whose length is given as 2. An empty input sends an array of
            // length 0.
            var ids = Array.ConvertAll(fuelEventIds, id => (object)id);
            
            using (var connection = _connectionFactory.OpenConnection())
            using (var command = new PgSqlCommand("edit_fuel_events_bindings", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("p_event_ids", PgSqlType.Array).Value =
                    new PgSqlArray(ids, PgSqlType.Int, 1, new[] { ids.Length });
                // Each binding is sent as a pair. The Apply flag travels next to its Value, and
                // the Value is sent even when the flag is false. The procedure receives the
                // patch's per-field choice, including an applied null value.
                command.Parameters.Add("p_apply_group_id", PgSqlType.Boolean).Value = patch.GroupId.Apply;
                command.Parameters.Add("p_group_id", PgSqlType.Int).Value = patch.GroupId.Value;
                command.Parameters.Add("p_apply_equipment_id", PgSqlType.Boolean).Value = patch.EquipmentId.Apply;
                command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = patch.EquipmentId.Value;
                command.Parameters.Add("p_apply_driver_id", PgSqlType.Boolean).Value = patch.DriverId.Apply;
                command.Parameters.Add("p_driver_id", PgSqlType.Int).Value = patch.DriverId.Value;

                command.ExecuteNonQuery();
            }
        }

        public void Delete(int[] fuelEventIds)
        {
            var ids = Array.ConvertAll(fuelEventIds, id => (object)id);

            using (var connection = _connectionFactory.OpenConnection())
            using (var command = new PgSqlCommand("delete_fuel_events", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("p_event_ids", PgSqlType.Array).Value =
                    new PgSqlArray(ids, PgSqlType.Int, 1, new[] { ids.Length });

                command.ExecuteNonQuery();
            }
        }

        public List<FuelEvent> GetByPeriod(DateTime fromTime, DateTime tillTime)
        {
            var fuelEvents = new List<FuelEvent>();

            using (var connection = _connectionFactory.OpenConnection())
            using (var command = new PgSqlCommand("get_fuel_events", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("p_from_time", PgSqlType.TimeStampTZ).Value = fromTime;
                command.Parameters.Add("p_till_time", PgSqlType.TimeStampTZ).Value = tillTime;

                using (var reader = command.ExecuteReader())
                {
                    // Ordinals are looked up once before the loop. A column that is missing from
                    // the result set makes GetOrdinal throw before any row is read.
                    var eventIdOrdinal = reader.GetOrdinal("event_id");
                    var groupIdOrdinal = reader.GetOrdinal("group_id");
                    var eventKindOrdinal = reader.GetOrdinal("event_kind");
                    var fuelCardIdOrdinal = reader.GetOrdinal("fuel_card_id");
                    var dispenserIdOrdinal = reader.GetOrdinal("dispenser_id");
                    var equipmentIdOrdinal = reader.GetOrdinal("equipment_id");
                    var driverIdOrdinal = reader.GetOrdinal("driver_id");
                    var eventTimeOrdinal = reader.GetOrdinal("event_time");
                    var eventPayloadOrdinal = reader.GetOrdinal("event_payload");
                    var weekLimitX100Ordinal = reader.GetOrdinal("week_limit_x100");
                    var monthLimitX100Ordinal = reader.GetOrdinal("month_limit_x100");
                    var overrideX100Ordinal = reader.GetOrdinal("override_x100");

                    while (reader.Read())
                    {
                        // Kind and payload are validated before the event is built. A bad row
                        // throws out of the method, and the events read so far are discarded with
                        // the local list.
                        var eventId = reader.GetInt32(eventIdOrdinal);
                        var kind = ParseEventKind(reader.GetInt16(eventKindOrdinal), eventId);
                        var details = DeserializeDetails(reader.GetNullableValue<string>(eventPayloadOrdinal), eventId);
                        fuelEvents.Add(new FuelEvent
                        {
                            Id = eventId,
                            Kind = kind,
                            GroupId = reader.GetNullableValue<int?>(groupIdOrdinal),
                            FuelCardId = reader.GetNullableValue<int?>(fuelCardIdOrdinal),
                            DispenserId = reader.GetNullableValue<int?>(dispenserIdOrdinal),
                            EquipmentId = reader.GetNullableValue<int?>(equipmentIdOrdinal),
                            DriverId = reader.GetNullableValue<int?>(driverIdOrdinal),
                            Time = reader.GetDateTime(eventTimeOrdinal),
                            Details = details,
                        });
                    }
                }
            }

            return fuelEvents;
        }

        private static FuelEventKind ParseEventKind(short rawKind, int eventId)
        {
            // Casting a short to the enum never fails, even for codes with no member, such as 99.
            // Enum.IsDefined is what rejects them.
            var kind = (FuelEventKind)rawKind;
            if (!Enum.IsDefined(typeof(FuelEventKind), kind))
            {
                throw new DataException("Unknown fuel event kind '" + rawKind + "' for event #" + eventId + ".");
            }

            return kind;
        }

        private static FuelEventDetails DeserializeDetails(string payload, int eventId)
        {
            // Null, empty and whitespace-only payloads are all rejected before Json.NET sees them.
            if (string.IsNullOrWhiteSpace(payload))
            {
                throw new DataException("Fuel event payload is empty for event #" + eventId + ".");
            }

            FuelEventDetails details;
            try
            {
                details = JsonConvert.DeserializeObject<FuelEventDetails>(payload, SerializerSettings);
            }
            catch (JsonException exception)
            {
                // Json.NET reader and serialization errors derive from JsonException. They are
                // rewrapped so that callers only handle DataException, with the original kept as
                // the inner exception.
                throw new DataException("Invalid fuel event payload for event #" + eventId + ".", exception);
            }

            // A payload that is the JSON literal null deserializes without error to a null object,
            // so it needs this separate check.
            if (details == null)
            {
                throw new DataException(
                    "Fuel event payload was deserialized to null for event #" + eventId + ".");
            }

            return details;
        }
    }
}
