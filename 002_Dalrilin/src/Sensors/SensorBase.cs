/*
 * Abstract base for sensors, holding their identity and settings as change-notifying properties, a
 * calibration table, and an optional XML snapshot of the last known state. Setting InitialState
 * parses the XML and then calls the virtual OnInitialStateChanged. Subclasses therefore read their
 * own elements from _initialState after the base has stored it. Sample is a shared helper that
 * turns an ascending list of readings into one value per fixed interval.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Devart.Data.PostgreSql;
using Newtonsoft.Json;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Sensors.Events;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Sensors
{
	/// <summary>
	/// Базовый класс 
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public abstract class SensorBase : Entity
	{
		#region Настройки
		/// <summary>
		/// Seconds, used as the CommandTimeout of database commands; 300 s is five minutes.
		/// </summary>
		public const int CommandTimeout = 5*60;
		#endregion

		#region Состояние
		public abstract bool Unique { get; }
		public abstract bool ViewInObjectInfo { get; }
		public abstract int ProcessingPriority { get; }
		#endregion

		#region Методы

		public abstract void Update(IEventData eventData);

		#endregion

		#region Свойства сохраняемые в базе данных

        #region Не изменяемые из конфигурации

		public int SensorId
		{
			get { return _sensorId; }
			// These setters return early on an unchanged value, so PropertyChanged fires only on a
			// real change.
			set
			{
				if (value == _sensorId) return;
				_sensorId = value;
				OnPropertyChanged(nameof(SensorId));
			}
		}

		public int ObjectId
		{
			get { return _objectId; }
			set
			{
				if (value == _objectId) return;
				_objectId = value;
				OnPropertyChanged(nameof(ObjectId));
			}
		}
		public ESensorType Type
		{
			get { return _type; }
			set
			{
				if (value == _type) return;
				_type = value;
				OnPropertyChanged(nameof(Type));
			}
		}
		/// <summary>
		/// Enum.Parse throws on an unknown name instead of defaulting.
		/// </summary>
		private string DbType
		{
			get { return Enum.GetName(typeof(ESensorType), Type); }
			set { Type = (ESensorType)Enum.Parse(typeof(ESensorType), value); }
		}

		[JsonProperty]
		public string Name
		{
			get { return _name; }
			set
			{
				if (value == _name) return;
				_name = value;
				OnPropertyChanged(nameof(Name));
				// NameEx reads the same _name field, so a Name change must refresh it too.
				OnPropertyChanged(nameof(NameEx));
			}
		}

		public virtual string NameEx
		{
			get { return _name; }
		}

		[JsonProperty]
		public string Comment
		{
			get { return _comment; }
			set
			{
				if (value == _comment) return;
				_comment = value;
				OnPropertyChanged(nameof(Comment));
			}
		}

		[JsonProperty]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (value == _visible) return;
				_visible = value;
				OnPropertyChanged(nameof(Visible));
			}
		}

		/// <summary>
		/// Null or blank input is ignored and keeps the previous state. Otherwise the text is
		/// parsed and OnInitialStateChanged runs. If either parsing or the subclass handler throws,
		/// the state drops to null, so the getter then returns null.
		/// </summary>
		public string InitialState
		{
			get { return _initialState?.ToString(); }
			set
			{
				if (string.IsNullOrWhiteSpace(value)) return;
                try
				{                    
                    _initialState = XElement.Parse(value);
                    OnInitialStateChanged();
                }
                catch (Exception)
                {
                    _initialState = null;
                }
            }
		}
		/// <summary>
		/// Состояние
		/// </summary>
		public virtual string TextState => "н/д";

        [JsonProperty]
        public virtual AnalogSensorGroup AnalogSensorGroup
        {
            get { return _analogSensorGroup; }
            set
            {
                // The static Equals handles null on either side.
                if (Equals(value, _analogSensorGroup)) return;
                _analogSensorGroup = value;
                OnPropertyChanged(nameof(AnalogSensorGroup));
            }
        }

        public virtual ObservableCollection<AnalogSensor> AnalogSensors { get; } = new ObservableCollection<AnalogSensor>();

        #endregion

        private int _objectId;
		private int _sensorId;
		private ESensorType _type;

		private string _name, _comment;
		private bool _visible;
		private AnalogSensorGroup _analogSensorGroup;

		#region Калибровка

		[JsonProperty]
		public virtual Calibration Calibration { get; } = new Calibration();

		#endregion

		#region Дополнительные поля, хранящиеся в XML

		/// <summary>
		/// Shared with subclasses, which read their own elements from it in OnInitialStateChanged.
		/// </summary>
		protected XElement _initialState;

		#endregion
		#endregion

		#region Общие методы

		public override string ToString()
		{
			return Name;
		}

		public virtual void OnInitialStateChanged()
		{
		}

        /// <summary>
        /// Fixes the decimal separator to a dot, so formatted numbers do not depend on the current
        /// culture.
        /// </summary>
        protected readonly NumberFormatInfo _numberFormatInfo =
            new NumberFormatInfo
            {
                NumberDecimalSeparator = "."
            };

        /// <summary>
        /// Фильтрация сигнала
        /// </summary>
        /// <param name="signal">Дискретные значения сигнала, отсортированные по времени в порядке возрастания</param>
        protected List<AnalogValue> Sample(List<AnalogValue> signal, DateTime from, DateTime till, int intervalInSec = 60)
        {
            // Walks a grid starting at from, in steps of intervalInSec, while before till. At each
            // step it holds the latest reading with Time at or before the step. prev stops the
            // scan from restarting, so the work is linear, but the result is correct only for
            // ascending input. Example: from 10:00 to 10:03, readings 5 at 10:00:30 and 7 at
            // 10:01:30 give 5 at 10:00 and 10:01, then 7 at 10:02 and at till.
            var filtered = new List<AnalogValue>();

            // Если значения отсутствуют, вернуть пустую коллекцию
            if (signal.Count == 0) return filtered;

            var dt = from;
            var interval = TimeSpan.FromSeconds(intervalInSec);
            var prev = 0;
            var sw = Stopwatch.StartNew();
            while (dt < till)
            {
                AnalogValue found = null;
                for (var i = prev; i < signal.Count; i++)
                {
                    if (signal[i].Time > dt)
                        break;
                    found = signal[i];
                    prev = i;
                }
                if (found == null)
                {
                    found = signal[0];
                    var val1 = new AnalogValue
                    {
                        Time = dt,
                        Value = found.Value, // выбираем первое значение, если зажженное перекрывает начало периода
                        SmoothedValue = found.Value,
                        LocationId = found.LocationId,
                        TimeDeterminingTheLocation = found.TimeDeterminingTheLocation
                    };
                    filtered.Add(val1);
                }
                else
                {
                    var val1 = new AnalogValue
                    {
                        Time = dt,
                        Value = found.Value,
                        SmoothedValue = found.Value,
                        LocationId = found.LocationId,
                        TimeDeterminingTheLocation = found.TimeDeterminingTheLocation
                    };
                    filtered.Add(val1);
                }
                dt += interval;
            }

            // Последняя зафиксированное значение
            var last = signal.Last();
            // The till point is added even when from is not before till, so a non-empty signal
            // always yields at least one point.
            var val = new AnalogValue
            {
                Time = till,
                Value = last.Value,
                SmoothedValue = last.Value,
                LocationId = last.LocationId,
                TimeDeterminingTheLocation = last.TimeDeterminingTheLocation
            };
            filtered.Add(val);

            sw.Stop();

            return filtered;
        }


        #endregion
    }
}
