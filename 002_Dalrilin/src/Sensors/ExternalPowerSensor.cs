/*
 * Tracks an external power sensor's supply and battery voltages, taking them first from the
 * initial XML state and then from each power supply event, and raising a property change
 * notification whenever either value changes. Historical readings come from a PostgreSQL function
 * as analog values. GetIndicator builds on those readings to produce an indicator that pairs each
 * race mark with the reading in force at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Dalrilin.Extensions;
using Dalrilin.Sensors.Events;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Sensors
{
    /// <summary>
    /// With opt-in serialization only members marked for JSON are written, and none declared here
    /// are marked.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ExternalPowerSensor : SensorBase, IProviderOfAnalogValues
    {
        #region Properties

        public override bool Unique => true;
        public override bool ViewInObjectInfo => false; // Не выводить датчик в описании объекта.
        /// <summary>
        /// Any read throws, so code that shows sensor text must skip this sensor.
        /// </summary>
        public override string TextState => throw new InvalidOperationException();

        private ushort? _powerSupplyVoltage;
        public ushort? PowerSupplyVoltage
        {
            get { return _powerSupplyVoltage; }
            private set
            {
                // Notifications fire only on a real change, so repeating the same reading raises
                // no event.
                if (_powerSupplyVoltage != value)
                {
                    _powerSupplyVoltage = value;
                    OnPropertyChanged("PowerSupplyVoltage");
                }
            }
        }

        private ushort? _batteryVoltage;
        public ushort? BatteryVoltage
        {
            get { return _batteryVoltage; }
            private set
            {
                if (_batteryVoltage != value)
                {
                    _batteryVoltage = value;
                    OnPropertyChanged("BatteryVoltage");
                }
            }
        }

        public override int ProcessingPriority => 1;

        #endregion

        #region Constructor

        public ExternalPowerSensor() : base()
        {
            Type = ESensorType.ExternalPower;
        }

        #endregion

        #region IProviderOfAnalogValues members

        /// <summary>
        /// Rows keep the order the database function returns. Time is stamped Local without
        /// conversion. The supply column must be non-null, and its Int16 is reinterpreted as
        /// UInt16, so a stored -1 becomes 65535.
        /// </summary>
        public List<AnalogValue> GetAnalogValues(PgSqlConnection connection, DateTime from, DateTime till, int? n = null)
        {
            var values = new List<AnalogValue>();

            using (var cmd = new PgSqlCommand("SELECT p_dt_tm, p_power_supply_voltage, p_battery_voltage FROM get_the_values_of_external_power_sensor(:sensorId, :from, :till) AS values", connection) { CommandTimeout = CommandTimeout })
            {
                cmd.Parameters.Add("sensorId", PgSqlType.Int).Value = SensorId;
                cmd.Parameters.Add("from", PgSqlType.TimeStampTZ).Value = from;
                cmd.Parameters.Add("till", PgSqlType.TimeStampTZ).Value = till;

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        values.Add(new PowerSupplyValue()
                        {
                            Time = DateTime.SpecifyKind((DateTime)reader["p_dt_tm"], DateTimeKind.Local),
                            RawValue = (UInt16)(Int16)reader["p_power_supply_voltage"],
                            BatteryVoltage = reader.GetNullableValue<Int16?>("p_battery_voltage") is Int16 v ? (UInt16?)v : null
                        });
                    }
                }
            }

            return values;
        }

        public Indicator GetIndicator(PgSqlConnection connection, DateTime from, DateTime till, List<KeyValuePair<double, DateTime>> timeOfRace)
        {
            var values = GetAnalogValues(connection, from, till);

            var race_value = new List<AnalogValue>();
            // Both lists must be in ascending time order. Each race mark gets the last reading not
            // later than it, or the first reading if none is. Example: readings at 10:00, 10:05
            // and 10:10 with a race at 10:07 give the 10:05 value. With one entry or fewer in
            // either list, there are no race values.
            if (timeOfRace.Count > 1 && values.Count > 1)
            {
                int idx = 0;
                var value = values[idx];
                foreach (var race_time in timeOfRace)
                {
                    for (int j = idx; j < values.Count; j++)
                    {
                        // Saving j before the break lets the next race mark resume at the first
                        // reading not yet passed, so the whole pairing is one pass.
                        idx = j;
                        if (values[j].Time > race_time.Value)
                            break;

                        value = values[j];
                    }

                    race_value.Add(new AnalogValue()
                        { Race = race_time.Key, Value = value.Value });
                }
            }

            var metrics = "В";
            var scale = 1;
            var indicator = new Indicator(Name, false, values, race_value)
            {
                Metrics = metrics,
                Format = Indicator.CreateFormat(metrics, scale)
            };

            return indicator;
        }
        #endregion

        public override void OnInitialStateChanged()
        {
            //  State:
            // <voltage>12000</voltage>
            // <power_supply_voltage>12388</power_supply_voltage>
            // <battery_voltage>14100</battery_voltage> <!-- Может отстутвовать / равняться 0 -->

            if (_initialState is null)
                return;

            var power_supply_element = _initialState.Element("power_supply_voltage");
            // A missing element gives null. short.Parse throws on text above 32767, and a battery
            // value of 0 stays 0 rather than null.
            ushort? power_supply_voltage = power_supply_element == null ? (ushort?)null : (ushort)short.Parse(power_supply_element.Value);
            PowerSupplyVoltage = power_supply_voltage;

            var battery_element = _initialState.Element("battery_voltage");
            ushort? battery_voltage = battery_element == null ? (ushort?)null : (ushort)short.Parse(battery_element.Value);
            BatteryVoltage = battery_voltage;
        }

        public override void Update(IEventData eventData)
        {
            // Events of any other type are ignored.
            if (!(eventData is PowerSupplyEvent data))
                return;

            PowerSupplyVoltage = data.SupplyVoltage;
            BatteryVoltage = data.BatteryVoltage;
        }
    }
}
