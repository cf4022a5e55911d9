/*
 * Builds a map layer that shows one piece of equipment's track over a chosen time interval, with
 * speed and sensor charts and state markers for stops, connection, GPS and power supply.
 * LoadInterval fills the layer: the base class loads the locations, then the state markers and an
 * indicator list with speed first and the equipment's sensors after it. The display flags and
 * minimum durations decide which markers are printed, and each setter recomputes those flags and
 * repaints the map. Render draws the base track, highlighted and red segments, group markers, the
 * current position and a bottom-left status panel in screen coordinates.
 */
using System;
using System.Linq;

using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Data;

using Devart.Data.PostgreSql;

using Dalrilin.Data.Database;


using Dalrilin.Domain.Repository;

using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

using Dalrilin.Reports;

using Dalrilin.Extensions;


using Dalrilin.GIS.Layers.Track.States;
using Dalrilin.GIS.Layers.Track.Markers;
using ConnectionState = Dalrilin.GIS.Layers.Track.States.ConnectionState;
using System.Data.Entity;

namespace Dalrilin.GIS.Layers.Track
{
	public class EquipmentTrackLayer : TrackLayerEx
    {
		#region Private members

		/// <summary>
		/// Supplies the database context factory that LoadInterval uses to query this equipment's
		/// sensors.
		/// </summary>
		private readonly IReportHandlerAggregateService _reportHandlerAggregateService;

		#endregion

		#region Private members

		/// <summary>
		/// Show flags for each marker category, paired with the minimum durations below, which
		/// together decide each marker's Print value.
		/// </summary>
		private bool _showInformationPoints;
		private bool _showPowerSupplyPoints;
		private bool _showGPSPoints;
		private bool _showStopPoints;

		private TimeSpan _motionStatesMinDuration;
		private TimeSpan _connectionStatesMinDuration;
		private TimeSpan _gpsStatesMinDuration;
		private TimeSpan _powerSupplyStatesMinDurations;

		/// <summary>
		/// Cached filters of _states by the kind of their first state; LoadInterval sets them to
		/// null so the next getter access recomputes them.
		/// </summary>
		private List<StatesInformation> _connectionStates;
		private List<StatesInformation> _parkingStates;
		private List<StatesInformation> _navStates;
		private List<StatesInformation> _powerStates;

		#endregion

		#region Public properties

		public bool ShowInformationPoints
		{
			get
			{
				return _showInformationPoints;
			}

			set
			{
				if (value != _showInformationPoints)
				{
					_showInformationPoints = value;
					_map.Refresh();
				}
			}
		}

		public bool ShowPowerSupplyPoints
		{
			get
			{
				return _showPowerSupplyPoints;
			}

			set
			{
				if (value != _showPowerSupplyPoints)
				{
					_showPowerSupplyPoints = value;
					// Print is shown && (not Complete || Duration >= minimum): with a 5 minute
					// minimum, a complete 3 minute marker is hidden, while a marker not marked
					// Complete stays visible for as long as the category is on.
					_markers.OfType<PowerSupplyMarker>().ToList().ForEach(l =>
						{
							l.Print = _showPowerSupplyPoints && (!l.Complete || l.Duration >= _powerSupplyStatesMinDurations);
						});

					// The Print flags are recomputed for every marker of this kind before this
					// call and the repaint, so both see the new values.
					PopulateUnitsOfDisplayOfInformationPoints();

					_map.Refresh();
                }
            }
		}

		public bool ShowGPSPoints
		{
			get
			{
				return _showGPSPoints;
			}

			set
			{
				if (value != _showGPSPoints)
				{
					_showGPSPoints = value;
					_markers.OfType<NavigationMarker>().ToList().ForEach(l =>
						{
							l.Print = _showGPSPoints && (!l.Complete || l.Duration >= _gpsStatesMinDuration);
						});

					PopulateUnitsOfDisplayOfInformationPoints();

					_map.Refresh();
                }
            }
		}

		public bool ShowStopPoints
		{
			get
			{
				return _showStopPoints;
			}

			set
			{
				if (value != _showStopPoints)
				{
					_showStopPoints = value;
					_markers.OfType<ParkingMarker>().ToList().ForEach(l =>
						{
							l.Print = _showStopPoints && (!l.Complete || l.Duration >= _motionStatesMinDuration);
						});

					PopulateUnitsOfDisplayOfInformationPoints();

					_map.Refresh();
                }
            }
		}

		public TimeSpan MotionStatesMinDuration
		{
			get
			{
				return _motionStatesMinDuration;
			}

			set
			{
				if (value != _motionStatesMinDuration)
				{
					_motionStatesMinDuration = value;
					// Changing the threshold reapplies the same rule as ShowStopPoints, so the
					// visible stop markers always match both the flag and the current minimum.
					_markers.OfType<ParkingMarker>().ToList().ForEach(l =>
						{
							l.Print = _showStopPoints && (!l.Complete || l.Duration >= _motionStatesMinDuration);
						});

					PopulateUnitsOfDisplayOfInformationPoints();

					_map.Refresh();
				}
			}
		}

		public TimeSpan ConnectionStatesMinDuration
		{
			get
			{
				return _connectionStatesMinDuration;
			}

			set
			{
				if (value != _connectionStatesMinDuration)
				{
					// Unlike the other thresholds, this one reassigns no marker Print flags and
					// only repaints.
					_connectionStatesMinDuration = value;
					_map.Refresh();
				}
			}
		}

		public TimeSpan GPSStatesMinDuration
		{
			get
			{
				return _gpsStatesMinDuration;
			}

			set
			{
				if (value != _gpsStatesMinDuration)
				{
					_gpsStatesMinDuration = value;
					_markers.OfType<NavigationMarker>().ToList().ForEach(l =>
						{
							l.Print = _showGPSPoints && (!l.Complete || l.Duration >= _gpsStatesMinDuration);
						});

					PopulateUnitsOfDisplayOfInformationPoints();

					_map.Refresh();
                }
            }
		}

		public TimeSpan PowerSupplyStatesMinDuration
		{
			get
			{
				return _powerSupplyStatesMinDurations;
			}

			set
			{
				if (value != _powerSupplyStatesMinDurations)
				{
					_powerSupplyStatesMinDurations = value;
					_markers.OfType<PowerSupplyMarker>().ToList().ForEach(l =>
						{
							l.Print = _showPowerSupplyPoints && (!l.Complete || l.Duration >= _powerSupplyStatesMinDurations);
						});

					PopulateUnitsOfDisplayOfInformationPoints();

					_map.Refresh();
                }
            }
		}


		public List<StatesInformation> MotionStates
		{
			get
			{
				// Computed once per LoadInterval and cached on first access. Each entry is
				// classified by its first state, so an entry with no states throws here.
				return _parkingStates ?? (_parkingStates = _states.Where(s => s.States.First() is MotionState).ToList());
            }
		}

		public List<StatesInformation> ConnectionStates
		{
			get
			{
				return _connectionStates ?? (_connectionStates = _states.Where(s => s.States.First() is ConnectionState).ToList());
            }
		}
		
		public List<StatesInformation> GPSStates
		{
			get
			{
				return _navStates ?? (_navStates = _states.Where(s => s.States.First() is GPSState).ToList());
            }
		}

		public List<StatesInformation> PowerSupplyStates
		{
			get
			{
				return _powerStates ?? (_powerStates = _states.Where(s => s.States.First() is PowerSupplyState).ToList());
            }
		}

		/// <summary>
		/// Rebuilt by LoadInterval: the speed indicator comes first, then one indicator per
		/// selected sensor.
		/// </summary>
		public List<Indicator> Indicators { get; } = new List<Indicator>();

		/// <summary>
		/// Highlight rules: each predicate selects track points, and Render draws runs of
		/// consecutive matching points in the paired colour.
		/// </summary>
		public List<Tuple<Func<TrackPoint, bool>, Color>> Highlight { get; } = new List<Tuple<Func<TrackPoint, bool>, Color>>();

		#endregion

		#region Constructors

		public EquipmentTrackLayer(string layerName, long equipmentId, Color trackColor, IReportHandlerAggregateService reportHandlerAggregateService)
			: base(layerName, equipmentId, trackColor)
		{
			_reportHandlerAggregateService = reportHandlerAggregateService;
		}

		#endregion

		#region Public methods

		public override void LoadInterval(PgSqlConnection connection, DateTime from, DateTime till)
        {
			base.LoadInterval(connection, from, till);

			From = from;
			Till = till;
			// Invalidates the cached state lists so they are re-filtered from the newly loaded
			// states.
			_parkingStates = _connectionStates = _navStates = _powerStates = null;

			// Cumulative distance in km paired with each location's time, passed to sensors so
			// their charts can be plotted against distance. Example: Race values 0, 500 and 1500 m
			// give 0.0, 0.5 and 2.0 km.
			var races = new List<KeyValuePair<double, DateTime>>();
			double race = 0.0;

			foreach (var location in _locations)
			{
				race += location.Race / 1000.0;
				races.Add(new KeyValuePair<double, DateTime>(race, location.Time));
			}

			// The state loaders receive the current thresholds and show flags, so the markers they
			// create follow the same display settings the setters apply.
			LoadConnectionStates(connection, from, till);
			LoadMotionStates(connection, from, till, _motionStatesMinDuration, _showStopPoints);
			LoadPowerSupplyStates(connection, from, till, _powerSupplyStatesMinDurations, _showPowerSupplyPoints);
			LoadNavigationReceiverStates(connection, from, till, _gpsStatesMinDuration, _showGPSPoints);

			// Speed comes first, so it always heads the indicator list ahead of the sensor charts.
			// The list is cleared first, so each reload replaces the previous set of indicators.
			Indicators.Clear();
			Indicators.Add(GetSpeedIndicator(from, till));

			using (var unitOfWork = new SensorUnitOfWork(_reportHandlerAggregateService.DbContextFactory.GetContext(true)))
			{
				ISensorRepository sensorRepository = unitOfWork.SensorRepository;

				// Materialised before the in-memory filter: external power sensors are always
				// included, other sensors only when ViewInObjectInfo and Visible are both set.
				// They are sorted by Type then Name, and only analog value providers are kept.
				var sensors = sensorRepository
					.Query(s => s.ObjectId == EquipmentId)
					.ToList()
					.Where(s => s is ExternalPowerSensor || s.ViewInObjectInfo && s.Visible)
					.OrderBy(s => s.Type).ThenBy(s => s.Name)
					.OfType<IProviderOfAnalogValues>()
					.ToList();

				foreach (var sensor in sensors)
				{
					Indicators.Add(sensor.GetIndicator(connection, from, till, races));
				}
			}

			// Resets playback to the start of the newly loaded interval.
			CurrentTime = from;
		}

		/// <summary>
		/// Builds two series from the same locations, speed over time and speed over cumulative
		/// distance in km; both stay empty when there are fewer than two locations.
		/// </summary>
		private Indicator GetSpeedIndicator(DateTime from, DateTime till)
		{
			var speedValues = new List<AnalogValue>();

			if (Locations.Count > 1)
			{
				foreach (var l in Locations)
				{
					var speedValue = new AnalogValue() { Time = l.Time, Value = l.Speed };
					speedValues.Add(speedValue);
				}
			}

			var speedRaceValues = new List<AnalogValue>();

			if (Locations.Count > 1)
			{
				double race = 0.0;
				foreach (var l in Locations)
				{
					race += l.Race;
					var speedValue = new AnalogValue() { Race = race / 1000.0, Value = l.Speed };
					speedRaceValues.Add(speedValue);
				}
			}

			string metrics = "км/час";
			int format = 0;

			return new Indicator("Скорость", false, speedValues, speedRaceValues) { Metrics = metrics, Format = Indicator.CreateFormat(metrics, format) };
		}

		public override void Render(Graphics g)
		{
			// The red segment and zero marker are drawn only when a zero point is set and differs
			// from the current point.
			bool drawZeroLocation = ZeroLocationIndex.HasValue && ZeroLocationIndex.Value != CurrentLocationIndex;

            // For each highlight rule, the matching points are split into runs of consecutive
            // Index values. A run is kept only if it has more than two points and at least one
            // printed point. Example: matching indices 3,4,5,9,10 give runs {3..5} and {9,10}, and
            // the second run is dropped for having only two points.
            var coloredSegments = Highlight
                .SelectMany(t =>
                    {
                        int groupCount = 0;

                        return _locations
                            .Where(l => t.Item1(l))
                            //последоватльность сегментов трека (индексы - Group, значения - TrackPoint)
                            .SelectWithPrev((cur, prev, isFirst) =>
                                {
                                    // A new group starts at the first match or whenever Index
                                    // skips, so each group number marks one unbroken run.
                                    if (isFirst || cur.Index != prev.Index + 1)
                                        groupCount++;
                                    return new { Group = groupCount, Value = cur };
                                }
                             )
                            //группировка по непрерывности последовательности сегментов трека
                            .GroupBy(x => x.Group)
                            .Where(x => x.Any(xx => xx.Value.Print) && x.Count() > 2)
                            .Select((x) =>
                                {
									var coloredSegment = new
										{
											First = x.First().Value.Index,
										    Last = x.Last().Value.Index,
										    Color = t.Item2
										};

									return coloredSegment;
                                }
							)
						.ToList()
                        ;
                    }
				)
			.ToList();

			// Besides printed points, the current point, the zero point and every coloured run's
			// first and last points are kept, so the indices passed to DrawTrack below appear in
			// this list even if they are not printed.
			var points = _locations
				.Where(
					l => l.Print || l.Index == CurrentLocationIndex
						|| (ZeroLocationIndex.HasValue && l.Index == ZeroLocationIndex.Value)
						|| coloredSegments.Any(s => s.First == l.Index || s.Last == l.Index)
				)
			.ToList();

			DrawTrack(g, points, TrackColor);

			//сегменты трека
			foreach (var t in coloredSegments)
			{
				DrawTrack(g, points, t.Color, t.First, t.Last);
			}

			//красный трек
			if (drawZeroLocation)
			{
				// Passes the lower index first whichever side of the current point the zero point
				// lies on.
				if (ZeroLocationIndex.Value > CurrentLocationIndex)
				{
					DrawTrack(g, points, Color.Red, CurrentLocationIndex, ZeroLocationIndex.Value);
				}
				else
				{
					DrawTrack(g, points, Color.Red, ZeroLocationIndex.Value, CurrentLocationIndex);
				}
			}

			if (ShowInformationPoints)
			{
				foreach (var g2 in _groupMarkers)
				{
					g2.Draw(g);
				}
			}

			if (drawZeroLocation)
			{
				var state = g.Save();
				TrackPoint l = _locations[ZeroLocationIndex.Value];
				// The zero point's image is drawn offset 12 pixels up and to the left of the
				// point's screen position; the saved state undoes the translation.
				g.TranslateTransform(l.ScreenLocation.X, l.ScreenLocation.Y);
				g.DrawImageUnscaled(l.Image, -12, -12);
				g.Restore(state);
			}

			if (CurrentLocationIndex != -1)
			{
				using (var mtx = new Matrix())
				{
					TrackPoint l = _locations[CurrentLocationIndex];
					mtx.Translate(l.ScreenLocation.X, l.ScreenLocation.Y);
					mtx.Rotate((float)l.Direction);

					using (var brushCurrentLocation = new SolidBrush(Color.Red))
					using (var penCurrentLocation = new Pen(Color.Black, 1.5f) { LineJoin = LineJoin.Round })
					{
						// A moving point whose time has been reached is drawn as the arrow,
						// rotated to its Direction and filled red. Otherwise it is a 16×16 white
						// square with a 12×12 red centre.
						if (l.Speed > 0.0 && CurrentTime >= l.Time)
						{
							using (var path = new GraphicsPath())
							{
								// The arrow points are cloned so the transform does not alter the
								// shared shape.
								path.AddCurve((Point[])_unitArrow.Clone());
								path.Transform(mtx);

								g.FillPath(brushCurrentLocation, path);
								g.DrawPath(penCurrentLocation, path);
							}
						}
						else
						{
							Rectangle rect = new Rectangle(l.ScreenLocation.X - 8, l.ScreenLocation.Y - 8, 16, 16);
							Rectangle rectInner = new Rectangle(l.ScreenLocation.X - 6, l.ScreenLocation.Y - 6, 12, 12);

							g.FillRectangle(Brushes.White, rect);
							g.FillRectangle(brushCurrentLocation, rectInner);
							g.DrawRectangle(penCurrentLocation, rect);
						}
					}
				}
            }

			using (var state = g.Transform)
			{
				// The transform is reset and the clip replaced with an unbounded Region so the
				// panel is drawn in screen pixels anywhere on the map; both are restored at the
				// end.
				g.ResetTransform();
				var clipState = g.Clip;
				g.Clip = new Region();
				
				using (Brush bgrBrush = new SolidBrush(Color.FromArgb(200, Color.SteelBlue)))
				{
					var stringFormat = new StringFormat(StringFormat.GenericDefault);
					stringFormat.Alignment = StringAlignment.Far;

 					if (ZeroLocationIndex.HasValue)
 					{
						// A second bar, 20 pixels above the bottom one, shows the zero point's
						// time and the distance from it.
						g.FillRectangle(bgrBrush, 4, _map.Height - 4 - 16 - 4 - 16, 230, 16);
						
						string text = string.Format("{0:dd.MM.yyyy HH:mm:ss}", _locations[ZeroLocationIndex.Value].Time);
						g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(6, _map.Height - 4 - 16 - 4 - 16 + 2));

						// Distance since the zero point is CurrentRace minus the summed Race of
						// locations up to and including the zero index. Example: 5300 m current
						// and 1200 m up to zero gives 4.1 km. TakeWhile relies on the locations
						// being ordered by Index.
						text = string.Format("{0:0.0}км", (CurrentRace - _locations.TakeWhile(l => l.Index <= ZeroLocationIndex.Value).Sum(l => l.Race)) / 1000.0);
						g.DrawString(text, _map.Control.Font, Brushes.White, new PointF(226, _map.Height - 4 - 16 - 4 - 16 + 2), stringFormat);
					}

					// The bottom bar sits 4 pixels above the map's lower edge and is 16 pixels
					// tall, 230 pixels wide.
					g.FillRectangle(bgrBrush, 4, _map.Height - 4 - 16, 230, 16);
					
					var content = string.Format("{0:dd.MM.yyyy HH:mm:ss}", CurrentTime);
					g.DrawString(content, _map.Control.Font, Brushes.White, new PointF(6, _map.Height - 4 - 16 + 2));

					string blockSpeed;

					if (CurrentLocationIndex != -1)
					{
						TrackPoint l = _locations[CurrentLocationIndex];
						// Shows 0 while the playback time is still before the current point's
						// time, which matches the arrow and square choice above.
						blockSpeed = string.Format("{0}км/ч", CurrentTime < l.Time ? 0.0 : l.Speed);
					}
					else
					{
						blockSpeed = string.Format("{0}км/ч", 0);
					}

					g.DrawString(blockSpeed, _map.Control.Font, Brushes.White, new PointF(166, _map.Height - 4 - 16 + 2), stringFormat);

					var race = string.Format("{0:0.0}км", CurrentRace / 1000.0);
					g.DrawString(race, _map.Control.Font, Brushes.White, new PointF(226, _map.Height - 4 - 16 + 2), stringFormat);
				}

				g.Clip = clipState;
				g.Transform = state;
			}
		}

        public override IEnumerator<TrackGroupMarker> GetEnumerator()
        {
            // When information points are hidden, the enumeration is empty rather than the group
            // markers.
            return _showInformationPoints ? _groupMarkers.GetEnumerator() : new List<TrackGroupMarker>().GetEnumerator();
        }

        #endregion
    }
}
