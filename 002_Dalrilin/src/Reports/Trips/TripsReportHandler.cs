/*
 * Builds the trips report, handling each selected unit in parallel. For each unit it reads
 * movement states from a PostgreSQL stored procedure, joins states separated by short gaps into
 * trips and drops trips that are too short. It then works out the fuel used on each trip from a
 * fuel level sensor or a flow meter. One connection, with its session time zone set first, serves
 * the procedure and both sensor reads. Trip start and end positions are then turned into addresses
 * in two batch geocoding calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Devart.Data.PostgreSql;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using Dalrilin.Data.Database;
using Dalrilin.Data.Repository;
using Dalrilin.Domain;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.Reports.Trips
{
	public class TripsReportHandler : GenericReportHandler<TripsReportParameters>
	{
		public TripsReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
		{
		}

		protected override IReportData Execute(TripsReportParameters parameters)
		{
			try
			{
				// The parallel query has no AsOrdered, so units may appear in a different order
				// from EquipmentIds. Any failure is logged and rethrown.
				var reportData = new TripsReportData
				{
					From = parameters.Interval.GetFromTime(),
					Till = parameters.Interval.GetTillTime(),
					Equipments = (from equipment in parameters.EquipmentIds.Select(id => AggregateService.EquipmentRepository.GetById(id)).AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
						select GetEquipmentData(equipment, parameters) into data
						where data != null
						select data).ToList()
				};
				return reportData;
			}
			catch (Exception e)
			{
				Logger.Error(e);
				throw;
			}
		}

		EquipmentData GetEquipmentData(Domain.Model.Equipment equipment, TripsReportParameters parameters)
		{
			DateTime from = parameters.Interval.GetFromTime();
			DateTime till = parameters.Interval.GetTillTime();
			// A period reaching into the future is cut back to the current minute: with till 18:00
			// and now 14:37:25, the query ends at 14:37.
			till = till > DateTime.Now ? DateTime.Now.RoundDown(TimeSpan.FromMinutes(1)) : till;
			IGeocoder geocoder = AggregateService.Geocoder;
			long uniqId = equipment.Id;
			var equipmentData = new EquipmentData
			{
				EquipmentId = uniqId,
				Name = equipment.Name,
				Label = equipment.Label,
			};
			var trips = new List<Trip>();
			List<AnalogValue> volumes = null;
			List<IntervalMonotonicity> mintervals = null;
			List<ValueBase> flowVolumesBase = null;
			using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
			{
				connection.Open();
				using (PgSqlCommand command = connection.CreateCommand())
				{
					// Sets the session time zone to the local offset at the start of the period,
					// minutes and daylight saving included, so the timestamps passed below and read
					// back share that offset.
					command.CommandText = string.Format("SET TIME ZONE INTERVAL '{0}'", TimeZoneInfo.Local.GetUtcOffset(from));
					command.ExecuteNonQuery();
				}

				// Each row is one movement state with start, stop, positions, mileage and top
				// speed. A null mileage counts as 0.
				var cmd = new PgSqlCommand("get_movement_states", connection)
				{
					CommandType = CommandType.StoredProcedure,
					CommandTimeout = CommandTimeout
				};
				using (cmd)
				{
					cmd.Parameters.Add("p_unit_id", PgSqlType.Int).Value = uniqId;
					cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = @from;
					cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
					cmd.Parameters.Add("p_shift_start_time", PgSqlType.Interval);
					cmd.Parameters.Add("p_shift_end_time", PgSqlType.Interval);

					using (PgSqlDataReader reader = cmd.ExecuteReader())
						while (reader.Read())
						{
							var trip = new Trip
							{
								Start = (DateTime) reader["p_start_time"],
								Stop = (DateTime) reader["p_stop_time"],
								InitialPosition = reader.GetGeometry("p_initial_position"),
								FinalPosition = reader.GetGeometry("p_final_position"),
								Mileage = reader.GetNullableValue<double?>("p_mileage") ?? 0.0,
								MaxSpeed = (double) reader["p_max_speed"]
							};
							
							trips.Add(trip);
						}
				}

				// States closer together than inTripDelay are joined. A joined trip is kept only
				// if it is longer than tripDistanceMin metres and lasts longer than
				// tripPeriodsMergeDelay.
				TimeSpan inTripDelay = TimeSpan.FromSeconds(300);
				TimeSpan tripPeriodsMergeDelay = TimeSpan.FromSeconds(120);
				const double tripDistanceMin = 500; //m

				//проредим рейсы
				Trip tripPrev = null;
				for (int i = 0; i < trips.Count; i++)
				{
					if (i == 0)
					{
						tripPrev = trips[i];
					}
					else
					{
						Trip trip = trips[i];

					    // For example, a state from 10:00 to 10:10 covering 300 m, followed by one
					    // from 10:13 to 10:20 covering 400 m, has a 3 minute gap. They become one
					    // trip from 10:00 to 10:20 covering 700 m, which later passes both limits.
					    // This relies on the rows coming in time order.
					    if (trip.Start - tripPrev.Stop < inTripDelay)
					    {
					        var equipmentTrip = new Trip
					        {
					            Start = tripPrev.Start,
					            Stop = trip.Stop,
					            InitialPosition = tripPrev.InitialPosition,
					            FinalPosition = trip.FinalPosition,
					            Mileage = tripPrev.Mileage + trip.Mileage,
					            MaxSpeed = new[] {tripPrev.MaxSpeed, trip.MaxSpeed}.Max()
					        };

					        tripPrev = equipmentTrip;
					    }
					    else
					    {
					        // Reached only when the gap is long enough, so the finished trip is
					        // tested here and the current row starts a new one.
					        if (tripPrev.Mileage > tripDistanceMin && tripPrev.Duration > tripPeriodsMergeDelay)
					        {
					            equipmentData.Trips.Add(tripPrev);
					        }

					        tripPrev = trip;
					    }
					}
				}

				// The last pending trip is never followed by a gap, so it is tested here after the
				// loop.
				if (tripPrev != null && tripPrev.Mileage > tripDistanceMin && tripPrev.Duration > tripPeriodsMergeDelay)
				{
					equipmentData.Trips.Add(tripPrev);
				}

                using (var context = AggregateService.DbContextFactory.GetContext(true))
				{
					var sensorRepository = new GenericRepository<Sensors.SensorBase>(context);
					List<Sensors.SensorBase> sensors = sensorRepository.Query(s => s.ObjectId == equipment.Id).ToList();

					Sensors.IFuelVolumeSensor fuelVolumeSensor = sensors.GetFuelVolumeSensor();
					if (fuelVolumeSensor != null)
					{
						// Fills volumes and mintervals together. Both stay null when the unit has
						// no fuel level sensor.
						fuelVolumeSensor.GetVolumeData(connection, from, till, out volumes, out mintervals);
					}

					Sensors.FuelConsumptionSensor flowVolumeSensor = sensors.GetMeFlowMeter();
					// Flow-meter readings are cumulative, so each one is turned into the
					// difference from the one before. The first reading counts as zero. Example:
					// 100, 103, 107 becomes 0, 3, 4.
					flowVolumesBase = flowVolumeSensor?.GetDbValues(connection, from, till)
						.SelectWithPrev((cur, prev, isFirst) => new ValueBase
						{
							Time = cur.Time, Value = isFirst ? 0 : cur.Value - prev.Value
						}).ToList();
				}
			}

			int volumeIndex = 0;

			// Trips are walked by start time so that volumeIndex only moves forward through the
			// level readings.
			foreach (Trip trip in equipmentData.Trips.OrderBy(t => t.Start))
			{
				double? consumed = null;

				if (volumes != null)
				{
					double? initialLevel = null;
					double? maxFuelLevel = null;
					double? minFuelLevel = null;
					double? finalFuelLevel = null;

					// Each scan starts where the previous trip's scan stopped. The initial level
					// is the last reading at or before Start, and the final level is the last
					// reading at or before Stop. Max and min cover every reading scanned,
					// including readings before the trip and the first one after it.
					for (int i = volumeIndex; i < volumes.Count; i++)
					{
						AnalogValue volume = volumes[i];

						if (maxFuelLevel == null)
						{
							maxFuelLevel = volume.SmoothedValue;
						}
						else if (volume.SmoothedValue > maxFuelLevel)
						{
							maxFuelLevel = volume.SmoothedValue;
						}
						if (minFuelLevel == null)
						{
							minFuelLevel = volume.SmoothedValue;
						}
						else if (volume.SmoothedValue < minFuelLevel)
						{
							minFuelLevel = volume.SmoothedValue;
						}
						if (volume.Time <= trip.Start)
						{
							initialLevel = finalFuelLevel = volume.SmoothedValue;
						}
						else if (volume.Time <= trip.Stop)
						{
							finalFuelLevel = volume.SmoothedValue;
						}
						else
						{
							// Steps back one reading so that the next trip's scan begins with the
							// reading just before it.
							volumeIndex = i > 0 ? i - 1 : 0;
							break;
						}
					}

					double fill = mintervals.Where(i =>
							i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && trip.Range.WithinRange(i.FromTime))
						.Sum(i => i.Value);

					double theft = mintervals.Where(i =>
							i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && trip.Range.WithinRange(i.FromTime))
						.Sum(i => i.Value);

					// For example, 80 at start, 60 at stop and 5 stolen give 25. If a filling
					// makes the result negative, say 40 at start and 90 at stop, max minus final
					// is used instead: 95 − 90 = 5. If there is no reading before the start, the
					// result stays null, because a comparison with null is false.
					consumed = initialLevel - finalFuelLevel + theft;

					if (consumed < 0)
					{
						consumed = maxFuelLevel - finalFuelLevel;
					}

					trip.InitialFuelLevel = initialLevel;
					trip.FinalFuelLevel = finalFuelLevel;
					trip.MaxFuelLevel = maxFuelLevel;
					trip.MinFuelLevel = minFuelLevel;
				}

				if (flowVolumesBase != null)
				{
					// When a flow meter exists, its sum of differences inside the trip replaces
					// any value from the level sensor.
					consumed = flowVolumesBase.Where(v => trip.Range.WithinRange(v.Time)).Sum(v => v.Value);
				}

				trip.Consumed = consumed;
			}
			IGeometry[] points = equipmentData.Trips.Select(trip => trip.InitialPosition).ToArray();
			// The results are matched to trips by index, so the array order must follow Trips.
			string[] initialLocations = geocoder.ReverseGeocoding(points);
			for (int i = 0; i < equipmentData.Trips.Count; i++)
			{
				equipmentData.Trips[i].InitialLocation = initialLocations[i];
			}

			points = equipmentData.Trips.Select(trip => trip.FinalPosition).ToArray();
			string[] finalLocations = geocoder.ReverseGeocoding(points);
			for (int i = 0; i < equipmentData.Trips.Count; i++)
			{
				equipmentData.Trips[i].FinalLocation = finalLocations[i];
			}

			return equipmentData;
		}
	}
}
