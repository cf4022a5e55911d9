/*
 * Tracks a temperature sensor's latest reading. The reading is seeded from an XML initial state or
 * replaced by temperature events that carry this sensor's number, and it is exposed as formatted
 * text and as a nullable value. GetAnalogValues reads historical readings from a PostgreSQL
 * function. GetIndicator uses that history to give each race the last reading taken at or before
 * the race's time.
 */
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Dalrilin.Sensors.Events;
using Dalrilin.Sensors.Values;
namespace Dalrilin.Sensors
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TemperatureSensor : SensorBase, IProviderOfAnalogValues, ISensor, IValueSensor
    {
        /// <summary>
        /// Matched against TemperatureEvent.Number in Update; events for other numbers leave this
        /// sensor unchanged.
        /// </summary>
        short _numberOfTheSensor;
        DateTime? _time;
        double? _temperature;

        public override string NameEx
        {
            get
            {
                if (AnalogSensorGroup != null)
                    return "[" + AnalogSensorGroup.Name + "] " + Name;
                else
                    return base.NameEx;
            }
        }
        [JsonProperty]
        public short NumberOfTheSensor
        {
            get
            {
                return _numberOfTheSensor;
            }
            set
            {
                if (value != _numberOfTheSensor)
                {
                    _numberOfTheSensor = value;
                    // Raised only when the number actually changes, so assigning the same value
                    // sends no notification.
                    OnPropertyChanged("NumberOfTheSensor");
                }
            }
        }

        public override bool Unique
        {
            get { return false; }
        }

        public override bool ViewInObjectInfo
        {
            get { return true; }
        }

        public override string TextState
        {
            get
            {
                if (_temperature.HasValue)
                {
                    // Right-aligns the value to width 5 with one decimal using _numberFormatInfo,
                    // e.g. 23.46 becomes " 23.5 °C".
                    return string.Format(_numberFormatInfo, "{0,5:F1} °C", _temperature);
                }
                else
                {
                    return base.TextState;
                }
            }
        }

        public override int ProcessingPriority
        {
            get
            {
                return 1;
            }
        }

        public TemperatureSensor()
        {
            Type = ESensorType.Temperature;
        }

        public override void OnInitialStateChanged()
        {
            if (_initialState == null)
            {
                return;
            }
            var timeElement = _initialState.Element("dt_tm");
            // A missing element leaves the field null rather than keeping the old value. Present
            // text must parse, or Parse throws.
            _time = timeElement == null ? default(DateTime?) : DateTime.Parse(timeElement.Value);
            var temperatureElement = _initialState.Element("temperature");
            _temperature = temperatureElement == null ? default(double?) : double.Parse(temperatureElement.Value, _numberFormatInfo);

            // Only TextState is announced here, while Update also announces Value.
            OnPropertyChanged("TextState");
        }

        public override void Update(IEventData eventData)
        {
            var e = eventData as TemperatureEvent;
            // Events of other types, or for another sensor number, are ignored.
            if (e == null || NumberOfTheSensor != e.Number)
                return;
            _time = e.Time;
            _temperature = e.Value;

            OnPropertyChanged("TextState");
            OnPropertyChanged("Value");
        }


        public List<AnalogValue> GetAnalogValues(PgSqlConnection connection, DateTime from, DateTime till, int? n = default(int?))
        {
            var values = new List<AnalogValue>();
            using (var cmd = new PgSqlCommand(
                    "SELECT p_dt_tm, p_temperature FROM get_the_values_of_temperature_sensor(:sensorId, :from, :till) AS values", connection) { CommandTimeout = CommandTimeout })
            {
                cmd.Parameters.Add("sensorId", PgSqlType.Int).Value = SensorId;
                cmd.Parameters.Add("from", PgSqlType.TimeStampTZ).Value = from;
                cmd.Parameters.Add("till", PgSqlType.TimeStampTZ).Value = till;

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AnalogValue value = new AnalogValue();

                        // The database time is labelled Local without any conversion of its ticks.
                        value.Time = DateTime.SpecifyKind((DateTime)reader["p_dt_tm"], DateTimeKind.Local);
                        // No smoothing is applied; the smoothed value is the raw reading.
                        value.Value = value.SmoothedValue = (double)reader["p_temperature"];

                        values.Add(value);
                    }
                }
            }
            return values;
        }

        public Indicator GetIndicator(PgSqlConnection connection, DateTime from, DateTime till, List<KeyValuePair<double, DateTime>> timeOfRace)
        {
            var values = GetAnalogValues(connection, from, till);

            var races = new List<AnalogValue>();

            // With fewer than two races or two readings, no race values are produced and the
            // indicator gets an empty race list.
            if (timeOfRace.Count > 1 && values.Count > 1)
            {
                int i = 0;
                var lastReadValue = values[i];

                // Assumes races and readings are both in ascending time order. Index i carries
                // over, so each race resumes scanning where the previous one stopped. For example,
                // with readings at 10:00, 10:05 and 10:10, a race at 10:07 gets the 10:05 reading.
                // A race before the first reading gets the first reading, because lastReadValue
                // starts at values[0].
                foreach (var race in timeOfRace)
                {
                    for (int j = i; j < values.Count; j++)
                    {
                        i = j;
                        if (values[j].Time > race.Value)
                        {
                            break;
                        }
                        else
                        {
                            lastReadValue = values[j];
                        }
                    }

                    races.Add(new AnalogValue() { Race = race.Key, Value = lastReadValue.Value });
                }
            }

            string metrics = "°C";
            // One decimal place, matching the F1 used in TextState.
            int format = 1;

            var indicator = new Indicator(Name, false, values, races)
            {
                Metrics = metrics,
                Format = Indicator.CreateFormat(metrics, format)
            };

            return indicator;
        }

        /// <summary>
        /// Stays null until an initial state or a matching event supplies a temperature.
        /// </summary>
        public double? Value => _temperature;
    }
}
