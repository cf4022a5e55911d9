/*
 * Stores and loads fuel cards through PostgreSQL stored procedures, opening a fresh connection for
 * each call and disposing it before returning. Add and Edit flatten a card into scalar parameters:
 * linked equipment and driver are sent only as their ids, and the metadata is sent as JSON text.
 * Add then writes the id the procedure returns back onto the card. GetAll rebuilds each card from
 * a row and resolves the equipment and driver ids through the injected repositories, one row at a
 * time. One snake_case serializer setup is shared by writes and reads, so metadata goes out and
 * comes back with the same settings.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Dalrilin.Data.Repository
{
    public class FuelCardRepository : Domain.Repository.IFuelCardRepository
    {
        /// <summary>
        /// Its ConnectionString is read again at the start of every method; no connection is kept
        /// between calls.
        /// </summary>
        private readonly Domain.Service.IConnectionStringProvider _connectionStringProvider;
        /// <summary>
        /// Used only by GetAll, to turn each row's equipment_id into an Equipment object.
        /// </summary>
        private readonly Domain.Repository.IEquipmentRepository _equipmentRepository;
        private readonly Domain.Repository.IDriverRepository _driverRepository;

        /// <summary>
        /// Built once per instance and used for both SerializeObject and DeserializeObject, so
        /// metadata is written and read the same way; null-valued object properties are left out of
        /// the JSON.
        /// </summary>
        private readonly JsonSerializerSettings _serializerSettings;
        /// <summary>
        /// Static, so all instances share one resolver and its contract cache.
        /// SnakeCaseNamingStrategy renames object properties (a property CardNumber would become
        /// card_number), but by default it leaves dictionary keys, such as the metadata keys, as
        /// they are.
        /// </summary>
        private static readonly IContractResolver ContractResolver = new DefaultContractResolver
        {
            NamingStrategy = new SnakeCaseNamingStrategy()
        };

        public FuelCardRepository(Domain.Service.IConnectionStringProvider connectionStringProvider,
            Domain.Repository.IEquipmentRepository equipmentRepository,
            Domain.Repository.IDriverRepository driverRepository)
        {
            _connectionStringProvider = connectionStringProvider;
            _equipmentRepository = equipmentRepository;
            _driverRepository = driverRepository;

            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = ContractResolver,
                Formatting = Formatting.None,
                NullValueHandling = NullValueHandling.Ignore
            };
        }

        public void Add(FuelCard fuelCard)
        {
            // The using block closes the connection even when the command throws; no explicit
            // transaction is opened around the procedure call.
            using (var dbcon = new Devart.Data.PostgreSql.PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new Devart.Data.PostgreSql.PgSqlCommand(@"add_fuel_card", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    // A null Metadata serializes to the text null, which GetAll later reads back
                    // as a null dictionary.
                    var metadataJson = JsonConvert.SerializeObject(fuelCard.Metadata, _serializerSettings);

                    cmd.Parameters.Add("p_card_number", Devart.Data.PostgreSql.PgSqlType.Text).Value = fuelCard.Number;
                    // With no linked equipment or driver, the null-conditional makes the parameter
                    // value null rather than an id.
                    cmd.Parameters.Add("p_equipment_id", Devart.Data.PostgreSql.PgSqlType.Int).Value = fuelCard.Equipment?.Id;
                    cmd.Parameters.Add("p_driver_id", Devart.Data.PostgreSql.PgSqlType.Int).Value = fuelCard.Driver?.Id;
                    cmd.Parameters.Add("p_card_description", Devart.Data.PostgreSql.PgSqlType.Text).Value = fuelCard.Description;
                    cmd.Parameters.Add("p_card_metadata", Devart.Data.PostgreSql.PgSqlType.Text).Value = metadataJson;
                    cmd.Parameters.Add("p_card_enabled", Devart.Data.PostgreSql.PgSqlType.Boolean).Value = fuelCard.Enabled;

                    // The procedure must return the new card id as a single int; the cast throws
                    // for any other type, including DBNull, and the card's Id is then left
                    // unchanged.
                    fuelCard.Id = (int)cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Only the Id is sent; the other fields of the card are ignored and the object is not
        /// modified.
        /// </summary>
        public void Delete(FuelCard fuelCard)
        {
            using (var dbcon = new Devart.Data.PostgreSql.PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new Devart.Data.PostgreSql.PgSqlCommand("delete_fuel_card", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    cmd.Parameters.Add("p_card_id", Devart.Data.PostgreSql.PgSqlType.Int).Value = fuelCard.Id;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Sends the same fields as Add plus p_card_id, so the procedure finds the row by Id;
        /// equipment, driver and metadata get the same null handling as in Add.
        /// </summary>
        public void Edit(FuelCard fuelCard)
        {
            using (var dbcon = new Devart.Data.PostgreSql.PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new Devart.Data.PostgreSql.PgSqlCommand(@"edit_fuel_card", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    var metadataJson = JsonConvert.SerializeObject(fuelCard.Metadata, _serializerSettings);

                    cmd.Parameters.Add("p_card_id", Devart.Data.PostgreSql.PgSqlType.Int).Value = fuelCard.Id;
                    cmd.Parameters.Add("p_card_number", Devart.Data.PostgreSql.PgSqlType.Text).Value = fuelCard.Number;
                    cmd.Parameters.Add("p_equipment_id", Devart.Data.PostgreSql.PgSqlType.Int).Value = fuelCard.Equipment?.Id;
                    cmd.Parameters.Add("p_driver_id", Devart.Data.PostgreSql.PgSqlType.Int).Value = fuelCard.Driver?.Id;
                    cmd.Parameters.Add("p_card_description", Devart.Data.PostgreSql.PgSqlType.Text).Value = fuelCard.Description;
                    cmd.Parameters.Add("p_card_metadata", Devart.Data.PostgreSql.PgSqlType.Text).Value = metadataJson;
                    cmd.Parameters.Add("p_card_enabled", Devart.Data.PostgreSql.PgSqlType.Boolean).Value = fuelCard.Enabled;

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the procedure yields no rows. The reader stays open while
        /// GetById is called for each row's equipment and driver, so N cards cause up to 2N
        /// lookups.
        /// </summary>
        public List<FuelCard> GetAll()
        {
            var result = new List<FuelCard>();

            using (var dbcon = new Devart.Data.PostgreSql.PgSqlConnection(_connectionStringProvider.ConnectionString))
            {
                dbcon.Open();

                using (var cmd = new Devart.Data.PostgreSql.PgSqlCommand("get_fuel_cards", dbcon)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                })
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var fuelCard = new FuelCard();

                            // card_id and card_enabled are cast directly, so a NULL in either
                            // column throws InvalidCastException and aborts the whole read.
                            fuelCard.Id = (int)reader["card_id"];

                            var provider = reader.GetNullableValue<string>("provider_type");

                            // Enum.TryParse is case-sensitive here, so stored text must match a
                            // member name exactly. A numeric string also parses: "2" gives the
                            // third member. If the value is NULL or fails to parse, the card keeps
                            // its default Provider.
                            if (provider != null && Enum.TryParse(provider, out FuelCardProvider fuelCardProvider))
                            {
                                fuelCard.Provider = fuelCardProvider;
                            }

                            fuelCard.Number = reader.GetNullableValue<string>("card_number");
                            // The nullable id is passed straight to GetById, even when the column
                            // is NULL.
                            fuelCard.Equipment = _equipmentRepository.GetById(reader.GetNullableValue<int?>("equipment_id"));
                            fuelCard.Driver = _driverRepository.GetById(reader.GetNullableValue<int?>("driver_id"));
                            fuelCard.Description = reader.GetNullableValue<string>("card_description");

                            var metadata = reader.GetNullableValue<string>("card_metadata");

                            // A NULL column leaves Metadata as constructed; the text null, written
                            // for a null dictionary, deserializes to null.
                            if (metadata != null)
                            {
                                fuelCard.Metadata = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(metadata, _serializerSettings);
                            }

                            fuelCard.Enabled = (bool)reader["card_enabled"];
                            fuelCard.LastRefuelingTime = reader.GetNullableValue<DateTime?>("last_refueling_time");

                            result.Add(fuelCard);
                        }
                    }
                }
            }

            return result;
        }
    }
}
