/*
 * Holds a fuel consumption sensor's settings (data source, channel, pulses per liter), which
 * serialize to JSON and raise change notifications. It also reads the sensor's history from
 * PostgreSQL stored procedures keyed by SensorId. GetDbValues returns the counter series for a
 * time range, padded with a zero point at the range start. GetConsumption returns one rounded
 * total for such a range.
 */
using Dalrilin.Sensors.Values;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Sensors
{
    using System;
    using Newtonsoft.Json;
    using Devart.Data.PostgreSql;

    /// <summary>
    /// Opt-in serialization writes only the three JsonProperty members, so DbDataSource and the
    /// overrides stay out of the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FuelConsumptionSensor : SensorBase
    {
        private EFuelConsumptionSensorDataSource _dataSource;

        private int? _channel = 17;

        private double _numberOfPulsesPerLiter = 20.0;

        [JsonProperty]
        public EFuelConsumptionSensorDataSource DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // The early return on an equal value means listeners hear only real changes.
                if (value == _dataSource) return;
                _dataSource = value;
                OnPropertyChanged(nameof(DataSource));
            }
        }

        /// <summary>
        /// Maps the enum to and from its member name. Enum.Parse throws on a name that is not a
        /// member. The setter goes through DataSource, so it also raises the notification.
        /// </summary>
        private string DbDataSource
        {
            get
            {
                return Enum.GetName(typeof(EFuelConsumptionSensorDataSource), DataSource);
            }
            set
            {
                DataSource = (EFuelConsumptionSensorDataSource)Enum.Parse(typeof(EFuelConsumptionSensorDataSource), value);
            }
        }

        [JsonProperty]
        public int? Channel
        {
            get
            {
                return _channel;
            }
            set
            {
                if (value == _channel) return;
                _channel = value;
                OnPropertyChanged(nameof(Channel));
            }
        }

        [JsonProperty]
        public double NumberOfPulsesPerLiter
        {
            get
            {
                return _numberOfPulsesPerLiter;
            }

            set
            {
                // double.Equals counts NaN as equal to NaN, so setting NaN twice notifies only
                // once.
                if (value.Equals(_numberOfPulsesPerLiter))
                    return;
                _numberOfPulsesPerLiter = value;
                OnPropertyChanged(nameof(NumberOfPulsesPerLiter));
            }
        }

        public override bool Unique => false;

        public override bool ViewInObjectInfo => false;

        public override string TextState
        {
            // Any read of this sensor's text state throws.
            get { throw new InvalidOperationException(); }
        }

        public override int ProcessingPriority => 1;

        public FuelConsumptionSensor()
        {
            Type = ESensorType.FuelConsumption;
        }

        public override void Update(Events.IEventData eventData)
        {

        }

        public List<ValueBase> GetDbValues(PgSqlConnection connection, DateTime from, DateTime till)
        {
            var result = new List<ValueBase>();

            using (var cmd = new PgSqlCommand("get_counter_values", connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = CommandTimeout;

                cmd.Parameters.Add("p_sensor_id", PgSqlType.Int).Value = SensorId;
                cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;

                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        // The database time is tagged as Local kind without converting its value.
                        var item = new ValueBase
                        {
                            Time = DateTime.SpecifyKind((DateTime)r["p_time"], DateTimeKind.Local),
                            Value = (double)r["p_value"]
                        };

                        result.Add(item);
                    }
                }
            }

            // If the series starts after from, a zero point at from is put in front so the series
            // covers the whole range. An empty list, or one starting at or before from, is
            // returned as read.
            if (result.Any() && result.First().Time > from)
            {
                var first = result.First();
                if (first.Value >= 0.0)
                {
                    result.Insert(0, new ValueBase(from, 0.0));
                }
                else
                {
                    // A negative first value lifts every value by its magnitude, so the first
                    // point becomes zero: -3 then 2 turn into 0 and 5, behind the inserted (from,
                    // 0). The shift runs before the insert, so the new point stays 0.
                    var delta = Math.Abs(first.Value);
                    result.ForEach(v => v.Value += delta);
                    result.Insert(0, new ValueBase(from, 0.0));
                }
            }

            return result;
        }

        public double? GetConsumption(PgSqlConnection connection, DateTime from, DateTime till)
        {
            using (var cmd = new PgSqlCommand("get_fuel_consumption", connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = CommandTimeout;

                cmd.Parameters.Add("p_sensor_id", PgSqlType.Int).Value = SensorId;
                cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;

                var o = cmd.ExecuteScalar();
                // A database null becomes a null return. Otherwise the total is rounded to one
                // decimal, so 12.345 gives 12.3.
                if (o != DBNull.Value)
                {
                    return Math.Round((double)o, 1);
                }
            }

            return null;
        }
    }
}
