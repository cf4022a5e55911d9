/*
 * Builds a digital sensor activation report per vehicle, in parallel. Each vehicle gets its own
 * connection with the session time zone set. Visible digital sensors whose names match a wildcard
 * mask are selected. Track points supply total mileage and per-activation mileage. Activations are
 * filtered by duration and their positions reverse-geocoded in one batch. Vehicles with no
 * matching sensors return null and are left out of the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Data.PostgreSql;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Reports.DigitalSensors
{
    public class DigitalSensorsReportHandler : GenericReportHandler<DigitalSensorsReportParameters>
    {
        public DigitalSensorsReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        protected override IReportData Execute(DigitalSensorsReportParameters parameters)
        {
            try
            {
                var data = new DigitalSensorsReportData(parameters.Detailing ? "digital_sensors_detail" : "digital_sensors")
                {
                    From = parameters.Interval.GetFromTime(), Till = parameters.Interval.GetTillTime(),
                    Equipments = parameters.EquipmentIds.Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(equipment => GetEquipmentData(equipment, parameters))
                        .Where(data => data != null)
                        .ToList()
                };

                return data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        private EquipmentData GetEquipmentData(Equipment equipment, DigitalSensorsReportParameters parameters)
        {
            var from = parameters.Interval.GetFromTime();
            var till = parameters.Interval.GetTillTime();
            // An end in the future is capped at now, rounded down to the minute.
            till = till > DateTime.Now ? DateTime.Now.RoundDown(TimeSpan.FromMinutes(1)) : till;

            var geocoder = AggregateService.Geocoder;
            var equipmentId = equipment.Id;
            var races = new List<(DateTime dt, double speed, double race)>();
            var equipmentDatum = new EquipmentData {EquipmentId = equipmentId, Name = equipment.Name, Label = equipment.Label};
            using var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString);
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                // Sets the session time zone to the local offset at the period start, minutes and
                // daylight saving included.
                command.CommandText = $@"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
                command.ExecuteNonQuery();
            }

            using var context = AggregateService.DbContextFactory.GetContext(true);
            var pattern = parameters.NameMask.WildcardToRegex();
            var repository = new GenericRepository<SensorBase>(context);
            // The object and visibility filter is in the query. The regex mask is applied in
            // memory after ToList.
            var sensors = repository.Query(s => s.ObjectId == equipmentId && s.Visible).OfType<DigitalSensor>().ToList().Where(s => Regex.IsMatch(s.Name, pattern, RegexOptions.IgnoreCase)).ToList();
            if (sensors.Count == 0)
            {
                // Null tells Execute to omit this vehicle.
                return null;
            }

            using (var cmd = connection.CreateCommand())
            {
                //1. Получить пробег
                cmd.CommandText =
                    @"SELECT p_dt_tm, p_speed, p_race FROM track_get_object_locations(?, ?, ?)";
                cmd.Parameters.Add("p_object_id", PgSqlType.Int).Value = equipmentId;
                cmd.Parameters.Add("p_from_time", PgSqlType.TimeStampTZ).Value = from;
                cmd.Parameters.Add("p_to_time", PgSqlType.TimeStampTZ).Value = till;
                using var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    var dt = (DateTime) reader["p_dt_tm"];
                    var speed = (short) reader["p_speed"];
                    var race = (double) reader["p_race"];
                    races.Add((dt, speed, race));
                }
            }

            // Total vehicle mileage is the sum of the race values of every track point in the
            // period.
            equipmentDatum.Mileage = races.Sum(tuple => tuple.Item3);

            foreach (var sensor in sensors)
            {
                var sensorData = new SensorData
                {
                    SensorId = sensor.SensorId,
                    SensorName = sensor.Name
                };
                equipmentDatum.Sensors.Add(sensorData);

                var states = sensor.GetStates(connection, from, till, true);
                // Both duration bounds are inclusive. A null bound is not applied.
                if (parameters.MinDuration != null)
                {
                    states = states.Where(s => s.Duration >= parameters.MinDuration.Value).ToList();
                }
                if (parameters.MaxDuration != null)
                {
                    states = states.Where(s => s.Duration <= parameters.MaxDuration.Value).ToList();
                }
            
                foreach (var item in states)
                {
                    var state = new State
                    {
                        SensorId = sensor.SensorId,
                        SensorName = sensor.Name,
                        Activated = item.Activated,
                        Deactivated = item.Deactivated,
                        Position = item.Position,
                        FinalPosition = item.FinalPosition,
                        Mileage = races.Where(tuple => item.Range.WithinRange(tuple.dt)).Sum(tuple => tuple.race)
                    };
                    sensorData.States.Add(state);
                }

                // Geocodes all positions in one call. The loop relies on the results coming back
                // in the same order, one per state.
                var locations = geocoder.ReverseGeocoding(sensorData.States.Select(state => state.Position).ToArray());
                for (var i = 0; i < sensorData.States.Count; i++)
                {
                    sensorData.States[i].Location = locations[i];
                }
            }

            return equipmentDatum;
        }
    }
}
