/*
 * Persists and queries refuel events through PostgreSQL stored procedures, using one short-lived
 * connection per call. Writes send the linked equipment and driver as ids and pack the whole
 * Details object into one JSON text parameter; Add copies the returned id onto the event. Get
 * reads the events in a time window and rebuilds each one. It resolves the dispenser, equipment
 * and driver ids through the injected repositories and skips rows whose dispenser cannot be found.
 * One snake_case serializer setup is used in both directions, so the JSON field names written by
 * Add and Edit are the ones Get reads.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dalrilin.Data.Repository
{
    public class RefuelEventRepository: Domain.Repository.IRefuelEventRepository
    {
        private readonly Domain.Service.IConnectionStringProvider _connectionStringProvider;
        /// <summary>
        /// Resolves both the dispenser (item_id) and the equipment (equipment_id) columns in Get.
        /// </summary>
        private readonly Domain.Repository.IEquipmentRepository _equipmentRepository;
        private readonly Domain.Repository.IDriverRepository _driverRepository;

        private readonly JsonSerializerSettings _serializerSettings;
        /// <summary>
        /// Static property shared by all instances; it turns Details property names into
        /// snake_case, so NozzleNumber becomes nozzle_number and TimeTolerance becomes
        /// time_tolerance.
        /// </summary>
        private static IContractResolver SnakeCaseContractResolver { get; } = new DefaultContractResolver
        {
            NamingStrategy = new SnakeCaseNamingStrategy()
        };

        public RefuelEventRepository(Domain.Service.IConnectionStringProvider connectionStringProvider, 
            Domain.Repository.IEquipmentRepository equipmentRepository,
            Domain.Repository.IDriverRepository driverRepository)
        {
            this._connectionStringProvider = connectionStringProvider;
            this._equipmentRepository = equipmentRepository;
            this._driverRepository = driverRepository;

            // NullValueHandling.Ignore drops null fields from the JSON. A Details with only Volume
            // 40.5 set is written as {"time_tolerance":120,"volume":40.5}, and reading that back
            // leaves the missing fields null.
            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = SnakeCaseContractResolver,
                Formatting = Formatting.None,
                NullValueHandling = NullValueHandling.Ignore
            };
        }

        public void Add(RefuelEvent entity)
        {
            using (var dbcon = new PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new PgSqlCommand(@"add_event", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    // Ids are sent as BigInt; a missing equipment or driver gives a null parameter
                    // value.
                    cmd.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = entity.Equipment?.Id;
                    cmd.Parameters.Add("p_driver_id", PgSqlType.BigInt).Value = entity.Driver?.Id;
                    cmd.Parameters.Add("p_event_time", PgSqlType.TimeStampTZ).Value = entity.Time;
                    cmd.Parameters.Add("p_event_type", PgSqlType.Text).Value = null;
                    // A null Details serializes to the text null; Get reads that back as a null
                    // Details, which makes Range throw.
                    cmd.Parameters.Add("p_event_parameters", PgSqlType.Text).Value = JsonConvert.SerializeObject(entity.Details, _serializerSettings);

                    // The procedure must return the new id as a bigint; the (long) cast throws for
                    // a boxed int or DBNull and leaves Id unchanged.
                    entity.Id = (long)cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Only Id is sent; the other fields of the event are ignored.
        /// </summary>
        public void Delete(RefuelEvent entity)
        {
            using (var dbcon = new PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new PgSqlCommand(@"delete_event", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    cmd.Parameters.Add("p_event_id", PgSqlType.BigInt).Value = entity.Id;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Sends the same fields as Add plus p_event_id, which identifies the row to change.
        /// </summary>
        public void Edit(RefuelEvent entity)
        {
            using (var dbcon = new PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new PgSqlCommand(@"edit_event", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    cmd.Parameters.Add("p_event_id", PgSqlType.BigInt).Value = entity.Id;
                    cmd.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = entity.Equipment?.Id;
                    cmd.Parameters.Add("p_driver_id", PgSqlType.BigInt).Value = entity.Driver?.Id;
                    cmd.Parameters.Add("p_event_time", PgSqlType.TimeStampTZ).Value = entity.Time;
                    cmd.Parameters.Add("p_event_type", PgSqlType.Text).Value = null;
                    cmd.Parameters.Add("p_event_parameters", PgSqlType.Text).Value = JsonConvert.SerializeObject(entity.Details, _serializerSettings);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns an empty list when nothing matches. The reader stays open while GetById is
        /// called up to three times per row.
        /// </summary>
        public IList<RefuelEvent> Get(DateTime fromTime, DateTime tillTime)
        {
            var result = new List<RefuelEvent>();

            using (var dbcon = new PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new PgSqlCommand(@"get_events", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    cmd.Parameters.Add("from_time", PgSqlType.TimeStampTZ).Value = fromTime;
                    cmd.Parameters.Add("till_time", PgSqlType.TimeStampTZ).Value = tillTime;

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var refuelEvent = new RefuelEvent();

                            refuelEvent.Id = (long)reader["event_id"];

                            var itemId = reader.GetNullableValue<long?>("item_id");

                            // A NULL item_id keeps the row with Dispenser unset. A non-NULL id
                            // that GetById cannot resolve drops the whole row, so events at an
                            // unknown dispenser never reach the caller.
                            if (itemId != null)
                            {
                                var dispenser = _equipmentRepository.GetById(itemId);

                                if (dispenser == null)
                                {
                                    continue;
                                }

                                refuelEvent.Dispenser = dispenser;
                            }

                            // Unlike item_id, an equipment or driver id that cannot be resolved
                            // does not drop the row; the property simply takes whatever GetById
                            // returns.
                            var equipmentId = reader.GetNullableValue<long?>("equipment_id");

                            if (equipmentId != null)
                            {
                                refuelEvent.Equipment = _equipmentRepository.GetById(equipmentId);
                            }

                            var driverId = reader.GetNullableValue<long?>("driver_id");

                            if (driverId != null)
                            {
                                refuelEvent.Driver = _driverRepository.GetById(driverId);
                            }

                            // event_time and event_parameters are cast directly, so a NULL in
                            // either throws InvalidCastException and aborts the whole read.
                            refuelEvent.Time = (DateTime)reader["event_time"];

                            refuelEvent.Details = JsonConvert.DeserializeObject<RefuelDetails>((string)reader["event_parameters"], _serializerSettings);

                            result.Add(refuelEvent);
                        }
                    }
                }
            }

            return result;
        }
    }
}
