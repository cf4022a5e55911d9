/*
 * Models an analog sensor channel: it stores the channel's configuration, keeps the latest raw
 * reading and reads reading history from PostgreSQL. Live readings come in through Update or
 * OnInitialStateChanged and set _adcReading, and Value turns the latest one into a measured value
 * through Calibration. GetAnalogValues loads raw samples, calibrates them and rounds them to
 * Precision. When SamplingInterval is set, it also runs them through ApplyFilter, which
 * median-filters the samples and then resamples them into fixed time buckets with FIR smoothing.
 * GetIndicator builds on GetAnalogValues, and every property setter raises change notifications
 * only when the value actually differs.
 */
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Dalrilin.Extensions;
using Dalrilin.Sensors.Events;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Dalrilin.Sensors
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AnalogSensor : SensorBase, IProviderOfAnalogValues, ISensor, IAnalogSensor, IValueSensor
    {
        private int? _address;
        private int? _samplingInterval;
        private double _minValue;
        /// <summary>
        /// Upper bound of the inclusive range that GetValues uses to drop rows; it starts at 1023
        /// until it is configured.
        /// </summary>
        private double _maxValue = 1023.0;
        private IDigitalSensor _dependsOf;
        private int? _skipToSwitchOff;
        private int? _passAfterSwitchingOn;
        protected string _unitOfMeasurement;
        private int _fractionalPart;
        /// <summary>
        /// Set by Update and cleared by the first read of the Updated property.
        /// </summary>
        protected bool _updated;
        protected DateTime? _time;
        /// <summary>
        /// Latest raw reading, null until the initial state or an event supplies one.
        /// </summary>
        protected ushort? _adcReading;

        public AnalogSensor()
        {
            Type = ESensorType.Analog;
        }

        public override string NameEx
        {
            get
            {
                // A sensor in group "Tank" named "Level" yields "[Tank] Level"; without a group
                // the base name is used.
                if (AnalogSensorGroup != null)
                    return "[" + AnalogSensorGroup.Name + "] " + Name;

                return base.NameEx;
            }
        }

        [JsonProperty]
        public int? Address
        {
            get { return _address; }
            set
            {
                if (value == _address)
                    return;

                _address = value;
                OnPropertyChanged("Address");
            }
        }

        [JsonProperty]
        public int? SamplingInterval
        {
            get { return _samplingInterval; }
            set
            {
                if (value == _samplingInterval)
                    return;

                _samplingInterval = value;
                OnPropertyChanged("SamplingInterval");
            }
        }

        [JsonProperty]
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                if (value.Equals(_minValue))
                    return;

                _minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        [JsonProperty]
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (value.Equals(_maxValue))
                    return;

                _maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        [JsonProperty]
        public virtual IDigitalSensor DependsOf
        {
            get { return _dependsOf; }
            set
            {
                if (Equals(value, _dependsOf))
                    return;

                _dependsOf = value;
                OnPropertyChanged("DependsOf");
            }
        }

        [JsonProperty]
        public int? PassAfterSwitchingOn
        {
            get { return _passAfterSwitchingOn; }
            set
            {
                if (value == _passAfterSwitchingOn)
                    return;

                _passAfterSwitchingOn = value;
                OnPropertyChanged("PassAfterSwitchingOn");
            }
        }

        [JsonProperty]
        public int? SkipToSwitchOff
        {
            get { return _skipToSwitchOff; }
            set
            {
                if (value == _skipToSwitchOff)
                    return;

                _skipToSwitchOff = value;
                OnPropertyChanged("SkipToSwitchOff");
            }
        }

        [JsonProperty]
        public string Metrics
        {
            get { return _unitOfMeasurement; }
            set
            {
                // TextState is notified as well because it appends this unit to the formatted
                // value.
                if (value == _unitOfMeasurement)
                    return;

                _unitOfMeasurement = value;
                OnPropertyChanged("Metrics");
                OnPropertyChanged("TextState");
            }
        }

        [JsonProperty]
        public int Precision
        {
            get { return _fractionalPart; }
            set
            {
                if (value == _fractionalPart)
                    return;

                // TextState depends on this digit count through its F format, so it is notified
                // too.
                _fractionalPart = value;
                OnPropertyChanged("Precision");
                OnPropertyChanged("TextState");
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

        public ushort? ADCReading
        {
            get { return _adcReading; }
        }

        public virtual double? Value
        {
            get
            {
                // Null until a reading has arrived, which makes TextState fall back to the base
                // text.
                if (!ADCReading.HasValue)
                    return null;

                return Calibration.GetValue(ADCReading.Value);
            }
        }

        public override string TextState
        {
            get
            {
                if (!Value.HasValue)
                    return base.TextState;

                var metrics = !string.IsNullOrWhiteSpace(Metrics) ? " " + Metrics : string.Empty;
                // With Precision 2, Metrics "l" and Value 3.1, the format is "{0,5:F2} l" and the
                // result is " 3.10 l", the number right-aligned to five characters.
                var format = "{0,5:F" + Precision + "}" + metrics;
                return string.Format(_numberFormatInfo, format, Value);
            }
        }

        public override int ProcessingPriority
        {
            get { return 2; }
        }

        /// <summary>
        /// Reading this property has a side effect: it returns true once after each Update and
        /// false afterwards, so only one consumer sees each change.
        /// </summary>
        public bool Updated
        {
            get
            {
                if (_updated)
                {
                    _updated = false;
                    return true;
                }

                return false;
            }
        }

        public virtual List<AnalogValue> GetAnalogValues(PgSqlConnection connection, DateTime from, DateTime till, int? n = null)
        {
            var values = new List<AnalogValue>();

            // Returns the sensor's rows between from and till, with the stored normalized value
            // and an optional location.
            using (var command = new PgSqlCommand("SELECT p_dt_tm, p_normalized_value, p_location_id, p_time_determining_the_location FROM get_the_values_of_analog_sensor(:sensorId, :from, :till) AS values", connection) { CommandTimeout = CommandTimeout })
            {
                command.Parameters.Add("sensorId", PgSqlType.Int).Value = SensorId;
                command.Parameters.Add("from", PgSqlType.TimeStampTZ).Value = from;
                command.Parameters.Add("till", PgSqlType.TimeStampTZ).Value = till;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var value = new AnalogValue
                        {
                            Time = DateTime.SpecifyKind((DateTime)reader["p_dt_tm"], DateTimeKind.Local),
                            RawValue = (ushort)(short)reader["p_normalized_value"],
                            LocationId = PgSqlDataReaderExtension.GetNullableValue<long?>(reader, "p_location_id")
                        };

                        value.TimeDeterminingTheLocation = reader["p_time_determining_the_location"] != DBNull.Value
                            ? DateTime.SpecifyKind((DateTime)reader["p_time_determining_the_location"], DateTimeKind.Local)
                            : (DateTime?)null;

                        // The calibrated value is rounded to Precision decimal places.
                        value.Value = Math.Round(Calibration.GetValue((ushort)(short)reader["p_normalized_value"]), Precision);

                        // Without a sampling interval, no filtering happens and the smoothed value
                        // equals the calibrated value.
                        if (!SamplingInterval.HasValue)
                            value.SmoothedValue = value.Value;

                        values.Add(value);
                    }
                }
            }

            if (!SamplingInterval.HasValue)
                return values;

            // Only when SamplingInterval is set are the samples median-filtered and resampled into
            // buckets.
            return ApplyFilter(values, from, till);
        }

        public virtual List<ValueBase> GetValues(PgSqlConnection connection, DateTime from, DateTime till)
        {
            // Text is parsed with the invariant culture, allowing only a decimal point and a
            // leading sign, so exponents and thousands separators fail to parse.
            const NumberStyles style = NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign;
            var culture = CultureInfo.InvariantCulture;
            var values = new List<ValueBase>();

            using (var command = new PgSqlCommand("get_values", connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = CommandTimeout })
            {
                command.Parameters.Add("p_sensor_id", PgSqlType.Int).Value = SensorId;
                command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var value = new ValueBase
                        {
                            Time = DateTime.SpecifyKind((DateTime)reader["p_time"], DateTimeKind.Local)
                        };

                        double parsed;
                        // Null or unparseable text becomes NaN instead of dropping the row.
                        value.Value = double.TryParse(PgSqlDataReaderExtension.GetNullableValue<string>(reader, "p_value"), style, culture, out parsed)
                            ? parsed
                            : double.NaN;

                        // NaN rows are kept; other rows are kept only if their uncalibrated value
                        // lies within MinValue..MaxValue inclusive.
                        if (double.IsNaN(value.Value) || value.Value >= MinValue && value.Value <= MaxValue)
                            values.Add(value);
                    }
                }
            }

            // Calibration and rounding run only after the range check, and NaN passes through
            // unchanged.
            values.ForEach(v => v.Value = double.IsNaN(v.Value) ? v.Value : Math.Round(Calibration.GetValue(v.Value), Precision));
            return values;
        }

        public virtual Indicator GetIndicator(PgSqlConnection connection, DateTime from, DateTime till, List<KeyValuePair<double, DateTime>> timeOfRace)
        {
            var values = GetAnalogValues(connection, from, till);
            var raceValues = new List<AnalogValue>();

            // Race values are computed only with at least two race marks and two samples;
            // otherwise raceValues stays empty.
            if (timeOfRace.Count > 1 && values.Count > 1)
            {
                var index = 0;
                var current = values[index];

                // For each mark, the walk resumes where the previous one stopped and keeps the
                // last sample whose Time is at or before the mark, so marks are expected in
                // ascending time. A mark earlier than every sample gets the first sample.
                foreach (var race in timeOfRace)
                {
                    for (var j = index; j < values.Count; j++)
                    {
                        index = j;
                        if (!(values[j].Time <= race.Value))
                            break;

                        current = values[j];
                    }

                    raceValues.Add(new AnalogValue { Race = race.Key, Value = current.Value, SmoothedValue = current.SmoothedValue });
                }
            }

            var indicator = new Indicator(Name, SamplingInterval.HasValue, values, raceValues)
            {
                Metrics = Metrics,
                Format = Indicator.CreateFormat(Metrics, Precision)
            };

            // A fuel volume sensor with an address also gets an item whose table type follows its
            // data source.
            var fuelSensor = this as FuelVolumeSensor;
            if (fuelSensor != null && fuelSensor.Address.HasValue)
            {
                var tableType = fuelSensor.DataSource == EFuelVolumeSensorDataSource.Analog ? TableType.Analog : TableType.Digital;
                indicator.Items = new[] { new Item(tableType, fuelSensor.Address.Value) };
            }

            return indicator;
        }

        protected List<AnalogValue> ApplyFilter(List<AnalogValue> signal, DateTime from, DateTime till)
        {
            var result = new List<AnalogValue>();

            if (signal.Count > 0)
            {
                // A five-sample median removes isolated spikes before bucketing.
                var filtered = MedianFilter(signal, 5);
                var time = from;
                // Buckets are SamplingInterval seconds long, or 30 seconds when it is unset.
                var interval = SamplingInterval.HasValue ? new TimeSpan(0, 0, SamplingInterval.Value) : new TimeSpan(0, 0, 30);
                var last = filtered[0];
                last.SmoothedValue = last.Value;

                // The FIR history is primed with the first value, so the smoothed output starts at
                // that level.
                var fir = new FIR();
                for (var k = 0; k < fir.Z.Length; k++)
                    fir.Z[k] = last.Value;

                var index = 0;
                // Each pass emits one point for the bucket [time, time + interval), stamped with
                // the bucket's start time.
                while (time < till)
                {
                    var window = new List<AnalogValue>();

                    for (var m = index; m < filtered.Count; m++)
                    {
                        index = m;

                        // A sample at or beyond the bucket end closes the bucket; the scan index
                        // stays on it, so it opens the next bucket.
                        if (filtered[m].Time >= time + interval)
                        {
                            if (window.Count == 0)
                            {
                                // An empty bucket repeats the last known value, which keeps the
                                // output evenly spaced across gaps.
                                result.Add(new AnalogValue
                                {
                                    Time = time,
                                    Value = last.Value,
                                    SmoothedValue = fir.Calculate(last.Value),
                                    LocationId = last.LocationId,
                                    TimeDeterminingTheLocation = last.TimeDeterminingTheLocation
                                });
                                break;
                            }

                            // A non-empty bucket becomes its average with FIR smoothing, takes its
                            // location from the bucket's first sample and becomes the new
                            // carry-over value.
                            last = new AnalogValue
                            {
                                Time = time,
                                Value = window.Average(v => v.Value),
                                SmoothedValue = fir.Calculate(window.Average(v => v.Value)),
                                LocationId = window.First().LocationId,
                                TimeDeterminingTheLocation = window.First().TimeDeterminingTheLocation
                            };
                            result.Add(last);
                            break;
                        }

                        // Reaching the final filtered sample emits the current bucket and ends the
                        // scan, after which later buckets find no samples to scan.
                        if (m == filtered.Count - 1)
                        {
                            if (window.Count > 0)
                                last = new AnalogValue { Time = time, Value = window.Average(v => v.Value), LocationId = window.First().LocationId, TimeDeterminingTheLocation = window.First().TimeDeterminingTheLocation };
                            result.Add(new AnalogValue
                            {
                                Time = time,
                                Value = last.Value,
                                SmoothedValue = fir.Calculate(last.Value),
                                LocationId = last.LocationId,
                                TimeDeterminingTheLocation = last.TimeDeterminingTheLocation
                            });
                        }
                        else
                        {
                            window.Add(filtered[m]);
                        }
                    }

                    time += interval;
                }

                // A closing point at till, holding the last value, ends the series.
                result.Add(new AnalogValue
                {
                    Time = till,
                    Value = last.Value,
                    SmoothedValue = fir.Calculate(last.Value),
                    LocationId = last.LocationId,
                    TimeDeterminingTheLocation = last.TimeDeterminingTheLocation
                });
            }

            // Without a sampling interval, the smoothed values are reset to the plain values.
            if (!SamplingInterval.HasValue)
                result.ForEach(v => v.SmoothedValue = v.Value);

            return result;
        }

        public static List<AnalogValue> MedianFilter(List<AnalogValue> signal, uint n)
        {
            // Empty or single-sample lists are returned as they are, the same instance, with no
            // aperture check.
            if (signal.Count > 1)
            {
                if (n % 2 == 0 || n == 0)
                    throw new ArgumentException("Апертура фильтра должна быть нечётным числом больше нуля", "n");

                var extended = new List<AnalogValue>();
                var result = new List<AnalogValue>();

                // Padding uses n/2 copies of the first and last samples; for n = 5 that is two on
                // each side, so each of the signal.Count windows holds five entries.
                for (var i = 0; i < n / 2; i++)
                    extended.Add(signal.First());

                extended.AddRange(signal);

                for (var i = 0; i < n / 2; i++)
                    extended.Add(extended.Last());

                for (var i = 0; i < signal.Count; i++)
                {
                    var aperture = new List<AnalogValue>();
                    for (var j = i; j < i + n; j++)
                        aperture.Add(extended[j]);

                    // Samples are ranked by RawValue and the middle one is taken; its RawValue and
                    // Value are copied together, while time and location stay those of the
                    // original sample.
                    var median = aperture.OrderBy(v => (double)v.RawValue).ElementAt((int)n / 2);
                    var source = signal[i];

                    result.Add(new AnalogValue
                    {
                        Time = source.Time,
                        RawValue = median.RawValue,
                        LocationId = source.LocationId,
                        TimeDeterminingTheLocation = source.TimeDeterminingTheLocation,
                        Value = median.Value
                    });
                }

                return result;
            }

            return signal;
        }

        public override void OnInitialStateChanged()
        {
            if (_initialState != null)
            {
                var element = _initialState.Element("dt_tm");
                // DateTime.Parse uses the current culture; a missing element leaves the time null.
                _time = element == null ? (DateTime?)null : DateTime.Parse(element.Value);

                element = _initialState.Element("adc_reading");
                // Parsed as signed and cast to unsigned, the same way as the database column.
                var adcReading = element == null ? (short?)null : short.Parse(element.Value);
                _adcReading = (ushort?)adcReading;

                OnPropertyChanged("TextState");
            }
        }

        public override void Update(IEventData eventData)
        {
            var analogEvent = eventData as AnalogEvent;
            // The event is ignored unless it is analog and its Number equals this sensor's
            // Address.
            if (analogEvent == null || Address != analogEvent.Number)
                return;

            _time = analogEvent.Time;
            _adcReading = analogEvent.Value;
            OnPropertyChanged("TextState");
            OnPropertyChanged("Value");
            _updated = true;
        }
    }
}
