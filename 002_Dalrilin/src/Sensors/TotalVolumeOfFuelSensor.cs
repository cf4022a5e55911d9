/*
 * Combines several FuelVolumeSensor items, such as separate tanks, into one total fuel reading.
 * Value and TextState add up each item's current Volume, but only when every item has one, and
 * TankVolume adds up the tank capacities. GetAnalogValues reads each item's history, resamples it
 * onto 60-second steps and adds the series together position by position. GetIndicator then takes,
 * for each race point, the last summed value at or before that point. The settings raise change
 * notifications, and their Db and UI views convert the TimeSpans to whole seconds and to minutes.
 */
using Devart.Data.PostgreSql;
using Dalrilin.Sensors.Events;
using Dalrilin.Sensors.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;
 
namespace Dalrilin.Sensors
{
	/// <summary>
	/// Opt-in serialization means only members marked JsonProperty are written, so
	/// SeparateTheftsTimeout and the Db/UI views are left out of the JSON.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class TotalVolumeOfFuelSensor : SensorBase, IFuelVolumeSensor, IProviderOfAnalogValues, ISensor, IValueSensor
	{
		[JsonProperty]
		public double MinFuelDrainValue
		{
			get { return _minFuelDrainValue; }
			set
			{
				// Returning on equal values stops the change notification from firing when the
				// value has not changed; Double.Equals also treats NaN as equal to NaN.
				if (value.Equals(_minFuelDrainValue))
					return;
				_minFuelDrainValue = value;
				OnPropertyChanged("MinFuelDrainValue");
			}
		}

		[JsonProperty]
		public double MinFuelDrainRate
		{
			get { return _minFuelDrainRate; }
			set
			{
				if (value.Equals(_minFuelDrainRate))
					return;
				_minFuelDrainRate = value;
				OnPropertyChanged("MinFuelDrainRate");
			}
		}

		[JsonProperty]
		public double MinFuelUpValue
		{
			get { return _minFuelUpValue; }
			set
			{
				if (value.Equals(_minFuelUpValue))
					return;
				_minFuelUpValue = value;
				OnPropertyChanged("MinFuelUpValue");
			}
		}

		[JsonProperty]
		public double MinFuelUpRate
		{
			get { return _minFuelUpRate; }
			set
			{
				if (value.Equals(_minFuelUpRate))
					return;
				_minFuelUpRate = value;
				OnPropertyChanged("MinFuelUpRate");
			}
		}

		[JsonProperty]
		public TimeSpan MinimumStayTimeout
		{
			get { return _minimumStayTimeout; }
			set
			{
				if (value.Equals(_minimumStayTimeout))
					return;
				_minimumStayTimeout = value;
				OnPropertyChanged("MinimumStayTimeout");
				// The minute-based UI view is computed from this value, so it is notified as well.
				OnPropertyChanged("UIMinimumStayTimeout");
			}
		}

		/// <summary>
		/// Truncates to whole seconds, so 90.7 s is stored as 90. The setter goes through
		/// MinimumStayTimeout so that notifications still fire.
		/// </summary>
		private int DbMinimumStayTimeout
		{
			get { return (int) MinimumStayTimeout.TotalSeconds; }
			set { MinimumStayTimeout = TimeSpan.FromSeconds(value); }
		}

		/// <summary>
		/// The 5-minute default reads as 5.0 here, and writing 1.5 stores 90 seconds.
		/// </summary>
		public double UIMinimumStayTimeout
		{
			get { return MinimumStayTimeout.TotalMinutes; }
			set { MinimumStayTimeout = TimeSpan.FromMinutes(value); }
		}

		private bool _detectFuelFillingOnlyWhileStopped;

		[JsonProperty]
		public bool DetectFuelFillingOnlyWhileStopped
		{
			get { return _detectFuelFillingOnlyWhileStopped; }
			set
			{
				if (value == _detectFuelFillingOnlyWhileStopped)
					return;
				_detectFuelFillingOnlyWhileStopped = value;
				OnPropertyChanged("DetectFuelFillingOnlyWhileStopped");
			}
		}

		[JsonProperty]
		public bool DetectFuelTheftInMotion
		{
			get { return _detectFuelTheftInMotion; }
			set
			{
				if (value == _detectFuelTheftInMotion)
					return;
				_detectFuelTheftInMotion = value;
				OnPropertyChanged("DetectFuelTheftInMotion");
			}
		}

		public TimeSpan SeparateTheftsTimeout
		{
			get { return _separateTheftsTimeout; }
			set
			{
				if (value.Equals(_separateTheftsTimeout))
					return;
				_separateTheftsTimeout = value;
				OnPropertyChanged("SeparateTheftsTimeout");
				OnPropertyChanged("UISeparateTheftsTimeout");
			}
		}

		private int DbSeparateTheftsTimeout
		{
			get { return (int) SeparateTheftsTimeout.TotalSeconds; }
			set { SeparateTheftsTimeout = TimeSpan.FromSeconds(value); }
		}

		public double UISeparateTheftsTimeout
		{
			get { return SeparateTheftsTimeout.TotalMinutes; }
			set { SeparateTheftsTimeout = TimeSpan.FromMinutes(value); }
		}

		/// <summary>
		/// Only the reference is read-only: callers can still add or remove items, and each such
		/// change raises TextState through the handler set in the constructor.
		/// </summary>
		[JsonProperty]
		public virtual ObservableCollection<FuelVolumeSensor> Items { get { return _items; } }

		private readonly ObservableCollection<FuelVolumeSensor> _items = new ObservableCollection<FuelVolumeSensor>();

		public double? TankVolume
		{
			// LINQ Sum over double? skips null capacities and gives 0 rather than null when there
			// are no items.
			get { return Items.Sum(fvs => fvs.TankVolume); }
		}

		public string Metrics
		{
			get
			{
				// Units come from the first item only; with no items, or null Metrics, this gives
				// an empty string.
				return (Items.FirstOrDefault() != null) ? Items.FirstOrDefault().Metrics ?? "" : "";
			}
		}

		public int Precision
		{
			get
			{
				return ((Items.FirstOrDefault() != null) ? Items.FirstOrDefault().Precision : 0);
			}
		}

		/// <summary>
		/// The drain thresholds are negative and the fill thresholds are the same magnitudes with a
		/// positive sign.
		/// </summary>
		private double _minFuelDrainValue = -19;
		private double _minFuelDrainRate = -60;
		private double _minFuelUpValue = 19;
		private double _minFuelUpRate = 60;
		private TimeSpan _minimumStayTimeout = TimeSpan.FromMinutes(5);
		private bool _detectFuelTheftInMotion = true;
		private TimeSpan _separateTheftsTimeout = TimeSpan.FromMinutes(5);

		public TotalVolumeOfFuelSensor()
		{
			Type = ESensorType.TotalVolumeOfFuel;

			// Adding or removing items changes the summed text, so the displayed state is
			// refreshed.
			_items.CollectionChanged += (sender, e) => OnPropertyChanged("TextState");
		}

		public override bool Unique
		{
			get { return false; }
		}

		public override bool ViewInObjectInfo
		{
			get { return true; }
		}

		/// <summary>
		/// Интерполированные набор входных параметров.
		/// </summary>		
		public List<AnalogValue> GetAnalogValues(PgSqlConnection connection, DateTime from, DateTime till, int? n = null)
		{
			var values = new List<AnalogValue>();

			// A single item is returned as it is, with no resampling, and n is passed through.
			if (Items.Count == 1)
				return Items.First().GetAnalogValues(connection, from, till, n);

			var sizeAvgListValues = new List<List<AnalogValue>>();
			// получения необработанных значений
			foreach (var analogValues in Items)
			{
				// Resampling each item onto the same 60-second step lets the series be paired by
				// index below.
				var x = Resampling(analogValues.GetAnalogValues(connection, from, till, n), 60);
				// удаляем датчики по которым нет значений
				if (x.Count > 1)
					sizeAvgListValues.Add(x);
			}

			// сводим датчики топливных би-бак
			if (sizeAvgListValues.Count != 0)
			{
				// The step count comes from the first kept series, and every other kept series is
				// read at the same index i.
				for (int i = 0, n1 = sizeAvgListValues.First().Count; i < n1; i++)
				{
					// Among the items at step i, this picks the value whose Time is closest after
					// its location fix; only its location fields are copied, while Time comes from
					// the first series.
					var lastV = sizeAvgListValues.Select(m => m[i]).OrderBy(v => v.Time - v.TimeDeterminingTheLocation).First();
					var sumValue = new AnalogValue
					{
						Time = sizeAvgListValues.First()[i].Time,
						Value = sizeAvgListValues.Sum(m => m[i].Value),
						SmoothedValue = sizeAvgListValues.Sum(m => m[i].SmoothedValue),
						LocationId = lastV.LocationId,
						TimeDeterminingTheLocation = lastV.TimeDeterminingTheLocation
					};
					values.Add(sumValue);
				}
			}

			return values;
		}

		/// <summary>
		/// Pairs each race point with the summed fuel value in effect at that time.
		/// </summary>
		public Indicator GetIndicator(PgSqlConnection connection, DateTime from, DateTime till, List<KeyValuePair<double, DateTime>> timeOfRace)
		{
			var rawValueList = GetAnalogValues(connection, from, till);
			var summedAnalog = new List<AnalogValue>();

			// With fewer than two race points or fewer than two values, summedAnalog stays empty.
			if (timeOfRace.Count > 1 && rawValueList.Count > 1)
			{
				var lastIndex = 0;
				var beforeTime = rawValueList[lastIndex];
				// lastIndex only moves forward, so race points are expected in time order. With
				// values at 10:00, 10:01 and 10:02, a point at 10:01:30 takes the 10:01 value, and
				// the next point resumes scanning at 10:02. A point before the first value gets
				// the first value.
				foreach (var t in timeOfRace)
				{
					for (var i = lastIndex; i < rawValueList.Count; i++)
					{
						lastIndex = i;
						if (rawValueList[i].Time > t.Value)
							break;
						beforeTime = rawValueList[i];
					}
					summedAnalog.Add(new AnalogValue
					{
						Race = t.Key,
						Value = beforeTime.Value,
						SmoothedValue = beforeTime.SmoothedValue
					});
				} 
			}
			
			var i1 = new Indicator(Name, true, rawValueList, summedAnalog)
			{
				Metrics = Metrics,
				Format = Indicator.CreateFormat(Metrics, Precision)
			};
			// Source addresses are attached only when every item has one; Analog items map to the
			// Analog table and all others to Discrete.
			if (Items.All(item => item.Address.HasValue))
			{
				var items = Items.Select(item => new Values.Item(item.DataSource == EFuelVolumeSensorDataSource.Analog ? TableType.Analog : TableType.Discrete, item.Address.Value)).ToArray();
				i1.Items = items;
			}
			return i1;
		}

		/// <summary>
		/// Метод перерасчета интерполяции показанний датчиков  
		/// Сравнивает если временная дистанция между значениями больше чем в предыдуюшем
		/// вычисляет новые значения XY и обновляет предыдущие. Снижает количество значений
		/// </summary>
		private static List<AnalogValue> Resampling(List<AnalogValue> sourceValues, int intervalInSec)		
		{
			var watcher = Stopwatch.StartNew();
			var values = new List<AnalogValue>();

			if (sourceValues.Count <= 1)
				return values;

			// Walks windows of intervalInSec seconds, starting at the first sample. The samples in
			// each window are averaged and stamped with the window start, and an empty window
			// repeats the previous result. Trace with samples (0 s, 10), (30 s, 20), (70 s, 30):
			// the window at 0 averages to 15, the window at 60 holds only the final sample and so
			// repeats 15, and then the raw (70 s, 30) is appended, giving three points.
			var lastValue = sourceValues[0];
			var lastMinuteValue = sourceValues[0].Time;
			var frequency = new TimeSpan(0, 0, intervalInSec);
			var lastIndex = 0;

			while (lastMinuteValue < sourceValues.Last().Time)
			{
				var subsetValues = new List<AnalogValue>();

				for (var i = lastIndex; i < sourceValues.Count; i++)
				{
					lastIndex = i;

					// The first sample that reaches the next window closes this one; lastIndex
					// stays on it, so it opens the next window.
					if (sourceValues[i].Time >= lastMinuteValue + frequency)
					{
						// A gap carries the last value forward, and lastValue is not replaced, so
						// later gaps repeat it too.
						if (subsetValues.Count == 0)
						{
							var filledValue = new AnalogValue
							{
								Time = lastMinuteValue,
								Value = lastValue.Value,
								SmoothedValue = lastValue.SmoothedValue,
								LocationId = lastValue.LocationId,
								TimeDeterminingTheLocation = lastValue.TimeDeterminingTheLocation
							};
							values.Add(filledValue);
							break;
						}

						lastValue = new AnalogValue
						{
							Time = lastMinuteValue,
							Value = subsetValues.Average(v => v.Value),
							SmoothedValue = subsetValues.Average(v => v.SmoothedValue),
							LocationId = subsetValues.First().LocationId,							
							TimeDeterminingTheLocation = subsetValues.First().TimeDeterminingTheLocation
						};
						values.Add(lastValue);
						break;
					}

					// The final sample is never added to a window average; it is appended raw
					// after the loop instead.
					if (i == sourceValues.Count - 1)
					{
						if (subsetValues.Count > 0)
							lastValue = new AnalogValue { Time = lastMinuteValue, Value = subsetValues.Average(v => v.Value), SmoothedValue = subsetValues.Average(v => v.SmoothedValue), LocationId = subsetValues.First().LocationId, TimeDeterminingTheLocation = subsetValues.First().TimeDeterminingTheLocation };
						var filledValue = new AnalogValue
						{
							Time = lastMinuteValue,
							Value = lastValue.Value,
							SmoothedValue = lastValue.SmoothedValue,
							LocationId = lastValue.LocationId,
							TimeDeterminingTheLocation = lastValue.TimeDeterminingTheLocation
						};
						values.Add(filledValue);
					}
					else
						subsetValues.Add(sourceValues[i]);
				}

				lastMinuteValue = lastMinuteValue + frequency;
			}

			// добавляем последнее значение
			values.Add(new AnalogValue
				{
					Time = sourceValues.Last().Time,
					Value = sourceValues.Last().Value,
					SmoothedValue = sourceValues.Last().SmoothedValue,
					LocationId = sourceValues.Last().LocationId,
					TimeDeterminingTheLocation = sourceValues.Last().TimeDeterminingTheLocation
				});

			watcher.Stop();

			return values;
		}

		public override string TextState
		{
			get
			{
				if (Items.Count > 0)
				{
					// If there are no items, or any item lacks a Volume, the text falls back to
					// the base text rather than showing a partial total.
					if (Items.All(s => s.Volume.HasValue))
					{
						var firstFuelVolumeSensor = Items.First();
						// Width 5 with the first item's precision: Precision 1, Metrics "l" and a
						// sum of 123.45 give "123.5 l".
						var numFormat = "{0,5:F" + firstFuelVolumeSensor.Precision + "}";
						var format = numFormat + ((string.IsNullOrWhiteSpace(firstFuelVolumeSensor.Metrics)) ? string.Empty : " " + firstFuelVolumeSensor.Metrics);

						return string.Format(_numberFormatInfo, format, Items.Sum(s => s.Volume));
					}
					return base.TextState;
				}
				return base.TextState;
			}
		}

		public double? Value
		{
			get
			{
				if (Items.Count > 0)
				{
					if (Items.All(s => s.Volume.HasValue))
					{
						// A missing Volume on any item makes the total null rather than partial.
						return Items.Sum(s => s.Volume);
					}
					return null;
				}
				return null;
			}
		}

		public override void Update(IEventData eventData)
		{
			// eventData is not read here; notifications fire only when some item reports Updated.
			if (Items.Any(s => s.Updated))
			{
				OnPropertyChanged("TextState");
				OnPropertyChanged("Value");
			}
		}

		public override int ProcessingPriority { get { return 3; } }
	}
}
