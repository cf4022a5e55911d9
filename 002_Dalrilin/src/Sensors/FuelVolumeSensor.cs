/*
 * Models a fuel tank sensor. Its volume comes either from a digital level reading mapped through
 * the calibration table, or from the inherited analog path, as chosen by DataSource. Live readings
 * arrive through Update or the stored XML initial state. The Volume, Value and TextState getters
 * recompute from those readings on every read, so setters that change an input also raise
 * notifications for the derived properties. GetAnalogValues loads history from the database, drops
 * lost-connection digital readings, then calibrates and rounds each one before filtering or
 * resampling. A level of 65535 marks a lost connection throughout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Dalrilin.Extensions;
using Dalrilin.Sensors.Events;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Sensors
{
	[JsonObject(MemberSerialization.OptOut)]
    public class FuelVolumeSensor : AnalogSensor, IFuelVolumeSensor
    {
        #region Свойства, изменяемые в конфигурации

        #region Изменяемые в конфигурации

        /// <summary>
        /// Picks which branch Volume, TextState and Update follow. Any value other than the two
        /// handled cases makes Volume and Update throw ArgumentOutOfRangeException.
        /// </summary>
        private EFuelVolumeSensorDataSource _dataSource;

        [JsonProperty]
        public EFuelVolumeSensorDataSource DataSource
        {
            get { return _dataSource; }
            set
            {
                if (value == _dataSource) return;
                _dataSource = value;
                OnPropertyChanged(nameof(DataSource));
                // Volume and TextState are computed from DataSource, so bound views are told they
                // changed as well.
                OnPropertyChanged(nameof(Volume));
                OnPropertyChanged(nameof(TextState));
            }
        }
        /// <summary>
        /// Stores the source as its enum member name. Enum.Parse throws on a name that is not a
        /// member, so a bad stored string fails instead of falling back to a default.
        /// </summary>
        private string DbDataSource
        {
            get { return Enum.GetName(typeof(EFuelVolumeSensorDataSource), DataSource); }
            set { DataSource = (EFuelVolumeSensorDataSource)Enum.Parse(typeof(EFuelVolumeSensorDataSource), value); }
        }

        private const int DefaultTemperature = 20;
        public const int DefaultSamplingInterval = 10;

        #endregion

        #region Калибровка

        /// <summary>
        /// Default thresholds: the drain limits are negative and the fill limits are positive, with
        /// matching sizes.
        /// </summary>
        private double _minFuelDrainValue = -19;
        private double _minFuelDrainRate = -60;
        private double _minFuelUpValue = 19;
        private double _minFuelUpRate = 60;

        [JsonProperty]
        public double MinFuelDrainValue
        {
            get { return _minFuelDrainValue; }
            set
            {
                if (value.Equals(_minFuelDrainValue)) return;
                _minFuelDrainValue = value;
                OnPropertyChanged(nameof(MinFuelDrainValue));
            }
        }

        [JsonProperty]
        public double MinFuelDrainRate
        {
            get { return _minFuelDrainRate; }
            set
            {
                if (value.Equals(_minFuelDrainRate)) return;
                _minFuelDrainRate = value;
                OnPropertyChanged(nameof(MinFuelDrainRate));
            }
        }

        [JsonProperty]
        public double MinFuelUpValue
        {
            get { return _minFuelUpValue; }
            set
            {
                if (value.Equals(_minFuelUpValue)) return;
                _minFuelUpValue = value;
                OnPropertyChanged(nameof(MinFuelUpValue));
            }
        }

        [JsonProperty]
        public double MinFuelUpRate
        {
            get { return _minFuelUpRate; }
            set
            {
                if (value.Equals(_minFuelUpRate)) return;
                _minFuelUpRate = value;
                OnPropertyChanged(nameof(MinFuelUpRate));
            }
        }

        public virtual ObservableCollection<TotalVolumeOfFuelSensor> TotalVolumeOfFuelSensors { get; } = new ObservableCollection<TotalVolumeOfFuelSensor>();
        #endregion

        #region Детектирование заправок
        /// <summary>
        /// Defaults to five minutes. The Db and UI properties below are views of this one value, so
        /// the setter also notifies UIMinimumStayTimeout.
        /// </summary>
        private TimeSpan _minimumStayTimeout = TimeSpan.FromMinutes(5);

        [JsonProperty]
        public TimeSpan MinimumStayTimeout
        {
            get { return _minimumStayTimeout; }
            set
            {
                if (value.Equals(_minimumStayTimeout)) return;
                _minimumStayTimeout = value;
                OnPropertyChanged(nameof(MinimumStayTimeout));
                OnPropertyChanged(nameof(UIMinimumStayTimeout));
            }
        }
        /// <summary>
        /// Whole seconds: the cast truncates, so a 90.7 s timeout reads here as 90.
        /// </summary>
        private int DbMinimumStayTimeout
        {
            get { return (int)MinimumStayTimeout.TotalSeconds; }
            set { MinimumStayTimeout = TimeSpan.FromSeconds(value); }
        }

        /// <summary>
        /// Minutes as a fraction: 90 s reads as 1.5, and writing 2.5 sets 150 s.
        /// </summary>
        public double UIMinimumStayTimeout
        {
            get { return MinimumStayTimeout.TotalMinutes; }
            set { MinimumStayTimeout = TimeSpan.FromMinutes(value); }
        }
        #endregion

        #region Детектирование сливов

        private bool _detectFuelFillingOnlyWhileStopped = false;

        [JsonProperty]
        public bool DetectFuelFillingOnlyWhileStopped
        {
            get { return _detectFuelFillingOnlyWhileStopped; }
            set
            {
                if (value == _detectFuelFillingOnlyWhileStopped) return;
                _detectFuelFillingOnlyWhileStopped = value;
                OnPropertyChanged(nameof(DetectFuelFillingOnlyWhileStopped));
            }
        }
        
        private bool _detectFuelTheftInMotion = true;

        [JsonProperty]
        public bool DetectFuelTheftInMotion
        {
            get { return _detectFuelTheftInMotion; }
            set
            {
                if (value == _detectFuelTheftInMotion) return;
                _detectFuelTheftInMotion = value;
                OnPropertyChanged(nameof(DetectFuelTheftInMotion));
            }
        }

        /// <summary>
        /// Has no JsonProperty attribute, but the class uses OptOut, so this public property is
        /// still serialized like the others.
        /// </summary>
        private TimeSpan _separateTheftsTimeout = TimeSpan.FromMinutes(5);
        public TimeSpan SeparateTheftsTimeout
        {
            get { return _separateTheftsTimeout; }
            set
            {
                if (value.Equals(_separateTheftsTimeout)) return;
                _separateTheftsTimeout = value;
                OnPropertyChanged(nameof(SeparateTheftsTimeout));
                OnPropertyChanged(nameof(UISeparateTheftsTimeout));
            }
        }
        /// <summary>
        /// Same truncation as DbMinimumStayTimeout: fractional seconds are dropped on read.
        /// </summary>
        private int DbSeparateTheftsTimeout
        {
            get { return (int)SeparateTheftsTimeout.TotalSeconds; }
            set { SeparateTheftsTimeout = TimeSpan.FromSeconds(value); }
        }

        public double UISeparateTheftsTimeout
        {
            get { return SeparateTheftsTimeout.TotalMinutes; }
            set { SeparateTheftsTimeout = TimeSpan.FromMinutes(value); }
        }


        #endregion

        #endregion

        #region Состояние

        /// <summary>
        /// The highest volume in the calibration table, or null when the table has no entries.
        /// </summary>
        public double? TankVolume => Calibration.OrderByDescending(c => c.Value).FirstOrDefault()?.Value;
        public override bool Unique => false;
        /// <summary>
        /// Raw digital level. It is null until a reading arrives, and UInt16.MaxValue means the
        /// sensor did not answer.
        /// </summary>
        public ushort? FuelLevel { get; private set; }
        /// <summary>
        /// Null when no temperature was reported or the reading carried the 255 marker.
        /// </summary>
        public sbyte? Temperature { get; private set; }

        public double? Volume
        {
            get
            {
                switch (DataSource)
                {
                    // Maps the raw level through the calibration table. A missing level or the
                    // 65535 marker gives null instead of a calibrated number.
                    case EFuelVolumeSensorDataSource.DigitalInterface:
                        if (FuelLevel.HasValue)
                        {
                            var fuelLevel = FuelLevel.Value;
                            if (fuelLevel == UInt16.MaxValue) return null;

                            var volume = Calibration.GetValue(fuelLevel);
                            return volume;
                        }
                        return null;
                    case EFuelVolumeSensorDataSource.Analog:
                        // base.Value is AnalogSensor's own value. Calling this.Value here would
                        // recurse, because Value is overridden to return Volume.
                        return base.Value;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Callers holding a base-class reference also get the DataSource-dependent volume.
        /// </summary>
        public override double? Value => Volume;


        public override bool ViewInObjectInfo => true;
        public override string TextState
        {
            get
            {
                var metrics = !string.IsNullOrWhiteSpace(Metrics) ? $" {Metrics}" : string.Empty;
                // Builds a composite format at runtime, with doubled braces keeping the
                // placeholders literal. With Precision 2 and Metrics "л" the result is {0,5:F2} л,
                // so 12.345 renders as 12.35 л, right-aligned in five characters.
                var numberFormatString = $@"{{0,5:F{Precision}}}{metrics}";
                var volumeNumberFormatString = $@"{{0,5:F{Precision}}}{metrics}; t°: {{1,3}} °C";

                if (DataSource == EFuelVolumeSensorDataSource.Analog)
                {
                    if (Volume.HasValue)
                        return
                            string.Format(_numberFormatInfo, numberFormatString, Volume.Value);
                }
                else if (DataSource == EFuelVolumeSensorDataSource.DigitalInterface)
                {
                    if (FuelLevel.HasValue)
                    {
                        if (FuelLevel.Value == UInt16.MaxValue)
                            return "Нет связи с датчиком";
                        // Temperature is appended only for volume units such as litres or cubic
                        // metres; other units omit it.
                        if (Temperature.HasValue && VolumeMetrics.Contains(Metrics))
                            return string.Format(_numberFormatInfo, volumeNumberFormatString, Volume, Temperature);
                        else
                            return string.Format(_numberFormatInfo, numberFormatString, Volume);
                    }
                }
                // Reached when the active source has no value yet, so the inherited text describes
                // the empty state.
                return base.TextState;
            }
        }

        private static readonly string[] VolumeMetrics = { "л", "м³", "м3" };
        private static readonly string[] HeightMetrics = { "мм", "см", "м" };
        private static readonly string[] FillMetrics = { "%" };

        #endregion

        #region Конструкторы

        /// <summary>
        /// A new sensor starts as a fuel volume sensor measured in litres, sampled every
        /// DefaultSamplingInterval.
        /// </summary>
        public FuelVolumeSensor()
        {
            Type = ESensorType.FuelVolume;
            SamplingInterval = DefaultSamplingInterval;
            _unitOfMeasurement = "л";
        }

        #endregion

        #region Методы

        /// <summary>
        /// Reads stored readings between from and till for SensorId, in the order the database
        /// function returns them. Each raw level becomes a calibrated volume rounded to Precision,
        /// with timestamps tagged Local. The (UInt16)(Int16) casts reinterpret the signed column: a
        /// stored -1 becomes 65535, which is skipped only in DigitalInterface mode. Without
        /// SamplingInterval, n (when given) is the median window, and Sample then produces one
        /// point per 60 seconds.
        /// </summary>
        public override List<AnalogValue> GetAnalogValues(PgSqlConnection connection, DateTime @from, DateTime till, int? n = null)
        {
            var values = new List<AnalogValue>();

            var swVals = Stopwatch.StartNew();

            // Запрос значений
            const string valuesSql =
                @"SELECT p_dt_tm, p_fuel_level, p_location_id, p_time_determining_the_location "+
                "FROM get_the_values_of_fuel_volume_sensor(:sensorId, :from, :till) AS values";
            using (var command = new PgSqlCommand(valuesSql, connection) { CommandTimeout = CommandTimeout })
            {
                command.Parameters.Add("sensorId", PgSqlType.Int).Value = SensorId;
                command.Parameters.Add("from", PgSqlType.TimeStampTZ).Value = @from;
                command.Parameters.Add("till", PgSqlType.TimeStampTZ).Value = till;
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A lost connection to the level sensor gives no value, as in the live Volume getter.
                        if (DataSource == EFuelVolumeSensorDataSource.DigitalInterface && (UInt16)(Int16)reader["p_fuel_level"] == UInt16.MaxValue) continue;
                        var value = new AnalogValue
                        {
                            Time = DateTime.SpecifyKind((DateTime)reader["p_dt_tm"], DateTimeKind.Local),
                            RawValue = (UInt16)(Int16)reader["p_fuel_level"],
                            LocationId = reader.GetNullableValue<long?>("p_location_id"),
                            TimeDeterminingTheLocation = reader["p_time_determining_the_location"] != DBNull.Value ? DateTime.SpecifyKind((DateTime)reader["p_time_determining_the_location"], DateTimeKind.Local) : (DateTime?)null,
                            Value = Math.Round(Calibration.GetValue((UInt16) (Int16) reader["p_fuel_level"]), Precision)
                        };

                        values.Add(value);
                    }
                }
            }

            swVals.Stop();

            // Фильтрация
            if (SamplingInterval.HasValue)
                return ApplyFilter(values, from, till);
            else
            {
                // Cглаживание пропусков и выбросов
                var processed = n.HasValue ? MedianFilter(values, (uint)n.Value) : values;
                return Sample(processed, from, till, 60);
            }

        }
        /// <summary>
        /// Restores the last known state from the stored XML. A fuel_level of -1 casts to 65535 and
        /// so reads as no connection, and a temperature of 255 or more becomes null. short.Parse
        /// throws on non-numeric text; the InitialState setter catches that and clears the stored
        /// XML.
        /// </summary>
        public override void OnInitialStateChanged()
        {
            base.OnInitialStateChanged();
            if (_initialState != null)
            {
                var fuelLevelElement = _initialState.Element("fuel_level");
                FuelLevel = (ushort?)(fuelLevelElement == null ? (short?)null : short.Parse(fuelLevelElement.Value));
                var temperatureElement = _initialState.Element("temperature");
                var temperature = temperatureElement == null ? (short?)null : short.Parse(temperatureElement.Value);
                Temperature = (sbyte?)(temperature >= 255 ? null : temperature);
                OnPropertyChanged(nameof(TextState));
            }
        }
        /// <summary>
        /// In DigitalInterface mode, only a LevelEvent whose Number matches this sensor's Address
        /// is taken; other events are ignored without error. Analog mode hands every event to the
        /// AnalogSensor logic.
        /// </summary>
        public override void Update(IEventData eventData)
        {
            switch (DataSource)
            {
                case EFuelVolumeSensorDataSource.DigitalInterface:
                    var levelEvent = eventData as LevelEvent;
                    if (levelEvent == null || Address != levelEvent.Number) return;

                    _time = levelEvent.Time;
                    FuelLevel = levelEvent.Value;
                    // 255 is the no-temperature marker, handled the same way as in
                    // OnInitialStateChanged.
                    Temperature = levelEvent.Temperature == 255 ? (sbyte?)null : (sbyte) levelEvent.Temperature;
                    OnPropertyChanged(nameof(TextState));
                    OnPropertyChanged(nameof(Value));
                    _updated = true;
                    break;
                case EFuelVolumeSensorDataSource.Analog:
                    base.Update(eventData);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
