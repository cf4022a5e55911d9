/*
 * Builds a per-unit summary report for a date range split into daily work shifts. Execute
 * normalises the shift window and computes each selected unit's data in parallel through
 * GetUnitData. For one unit, GetUnitData reads movement and ignition states from PostgreSQL stored
 * procedures on one connection, groups trips into a DailyData per shift date, and pads days that
 * have no trips. It derives engine hours and idling from overlaps between ignition ranges and
 * shift or trip ranges. It then uses the unit's sensors to work out fuel consumed, filled and
 * stolen per shift, normal and in-motion consumption, and the unit's fuel operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Data;
using Devart.Data.PostgreSql;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.Reports.Summary
{
	public class SummaryReportHandler : GenericReportHandler<SummaryReportParameters>
	{
		public SummaryReportHandler(IReportHandlerAggregateService aggregateService)
			: base(aggregateService)
		{
		}

		/// <summary>
		/// Exceptions are logged and rethrown unchanged, so callers still see the failure.
		/// </summary>
		protected override IReportData Execute(SummaryReportParameters parameters)
		{
			try
			{
				Stopwatch stopwatch = Stopwatch.StartNew();

				DateTime fromDate = parameters.Interval.GetFromTime();
				DateTime tillDate = parameters.Interval.GetTillTime();
				TimeSpan shiftStartTime = parameters.Shift?.Start ?? TimeSpan.Zero;
				// Without a shift the window spans the whole calendar day, from 00:00 to 24:00.
				TimeSpan shiftEndTime = parameters.Shift?.End ?? TimeSpan.FromDays(1);

				// An end at or before the start means an overnight shift, so a day is added: for
				// 20:00–08:00 the end becomes 1.08:00, which is 08:00 on the next day. An end
				// equal to the start gives a 24-hour shift.
				shiftEndTime = shiftEndTime > shiftStartTime ? shiftEndTime : shiftEndTime.Add(TimeSpan.FromDays(1));

				// The Detailing flag picks the report template name. Each unit id is loaded and
				// GetUnitData runs in forced parallel, so each call opens its own connection and
				// context.
				SummaryReportData result = new SummaryReportData(parameters.Detailing ? "summary_detail" : "summary")
				{
					From = fromDate,
					Till = tillDate,
					FromTime = fromDate + shiftStartTime,
					TillTime = tillDate + shiftEndTime,
					StartShift = parameters.Shift?.Start,
					EndShift = parameters.Shift?.End,
					Equipments =
						parameters.UnitIds.Select(id => AggregateService.EquipmentRepository.GetById(id)).AsParallel()
							.WithExecutionMode(ParallelExecutionMode.ForceParallelism)
							.Select(vehicle => GetUnitData(vehicle, fromDate, tillDate, shiftStartTime, shiftEndTime)).ToList()
				};

				return result;
			}
			catch (Exception e)
			{
				Logger.Error(e);
				throw;
			}
		}

		private EquipmentData GetUnitData(Equipment equipment, DateTime fromDate, DateTime tillDate, TimeSpan shiftStartTime, TimeSpan shiftEndTime)
		{
			Stopwatch stopwatch = Stopwatch.StartNew();

			EquipmentData unitData = new EquipmentData
			{
				EquipmentId = equipment.Id,
				EquipmentModel = equipment.Name,
				EquipmentName = equipment.Label
			};

			DailyData dailyData;
			List<Ignition> ignitions;

			// Every query for this unit shares this connection, so the session time zone set right
			// after opening applies to the stored procedures and the sensor reads below.
			using (PgSqlConnection connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
			{
				connection.Open();

				// Устанавливаем временную зону соединения с базой данных
				using (PgSqlCommand cmd = connection.CreateCommand())
				{
					// The connection uses the local offset at the start of the period, minutes and
					// daylight saving included, so timestamps from the stored procedures line up
					// with local shift boundaries.
					cmd.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(fromDate)}'";
					cmd.ExecuteNonQuery();
				}

				List<TripBase> trips = new List<TripBase>();
				// Returns one row per movement interval, already tagged with the shift date it
				// belongs to.
				using (PgSqlCommand command = new PgSqlCommand("get_movement_states", connection))
				{
					command.CommandType = CommandType.StoredProcedure;
					command.CommandTimeout = CommandTimeout;
					command.Parameters.Add("p_unit_id", PgSqlType.Int).Value = equipment.Id;
					command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = fromDate;
					command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = tillDate;
					command.Parameters.Add("p_shift_start_time", PgSqlType.Interval).Value = shiftStartTime;
					command.Parameters.Add("p_shift_end_time", PgSqlType.Interval).Value = shiftEndTime;

					using (PgSqlDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							TripBase trip = new TripBase();
							trip.ShiftDate = (DateTime)reader["p_shift_date"];
							trip.Start = (DateTime)reader["p_start_time"];
							trip.Stop = (DateTime)reader["p_stop_time"];
							// A trip with no recorded mileage counts as zero so that day totals
							// stay numeric.
							trip.Mileage = reader.GetNullableValue<double?>("p_mileage") ?? 0;
							trip.MaxSpeed = (double)reader["p_max_speed"];
							trips.Add(trip);
						}
					}
				}

				ignitions = new List<Ignition>();
				using (PgSqlCommand command = new PgSqlCommand("get_ignition_states", connection))
				{
					command.CommandType = CommandType.StoredProcedure;
					command.CommandTimeout = CommandTimeout;
					command.Parameters.Add("p_unit_id", PgSqlType.Int).Value = equipment.Id;
					command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = fromDate;
					command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = tillDate;
					command.Parameters.Add("p_shift_start_time", PgSqlType.Interval).Value = shiftStartTime;
					command.Parameters.Add("p_shift_end_time", PgSqlType.Interval).Value = shiftEndTime;

					using (PgSqlDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							Ignition ignition = new Ignition();
							ignition.Start = (DateTime)reader["p_start_time"];
							// An ignition with no stop time is still on, so it is counted as
							// running until now.
							ignition.Stop = reader.GetNullableValue<DateTime?>("p_stop_time") ?? DateTime.Now;

							ignitions.Add(ignition);
						}
					}
				}

				dailyData = null;
				// Consecutive trips with the same ShiftDate are merged into one DailyData. A
				// change of date starts a new one, so this relies on the rows arriving ordered by
				// shift date. Move time and mileage add up, and the day keeps the highest max
				// speed.
				foreach (TripBase trip in trips)
				{
					if (dailyData == null)
					{
						dailyData = new DailyData(trip.ShiftDate, shiftStartTime, shiftEndTime)
						{
							MoveTime = trip.Duration,
							Mileage = trip.Mileage,
							MaxSpeed = trip.MaxSpeed
						};

						// Engine hours are the summed overlap of each ignition range with the
						// day's range. Ignitions that do not overlap contribute nothing.
						dailyData.EngineHours =
							ignitions.Sum(
								ign =>
                                {
                                    var interRange = dailyData.Range.GetIntersectionRange(ign.Range);
                                    if (interRange == null)
                                    {
                                        return default(TimeSpan?);
                                    }
                                    return interRange.UpperBound - interRange.LowerBound;
                                });
						dailyData.Trips.Add(trip);
						unitData.DailyDatas.Add(dailyData);
					}
					else if (dailyData.Date == trip.ShiftDate)
					{
						dailyData.MoveTime += trip.Duration;
						dailyData.Mileage += trip.Mileage;
						dailyData.MaxSpeed = trip.MaxSpeed > dailyData.MaxSpeed ? trip.MaxSpeed : dailyData.MaxSpeed;
						dailyData.Trips.Add(trip);
					}
					else
					{
						dailyData = new DailyData(trip.ShiftDate, shiftStartTime, shiftEndTime)
						{
							MoveTime = trip.Duration,
							Mileage = trip.Mileage,
							MaxSpeed = trip.MaxSpeed
						};

						dailyData.EngineHours =
							ignitions.Sum(
								ign =>
                                {
                                    var interRange = dailyData.Range.GetIntersectionRange(ign.Range);
                                    if (interRange == null)
                                    {
                                        return default(TimeSpan?);
                                    }
                                    return interRange.UpperBound - interRange.LowerBound;
                                });
						dailyData.Trips.Add(trip);
						unitData.DailyDatas.Add(dailyData);
					}
				}

				// Adds an empty day for every calendar date without trips. From the 1st to the 3rd
				// gives 3 days (2 + 1). Those days still get engine hours from ignitions, so a
				// standing unit with its engine on shows up.
				foreach (int i in Enumerable.Range(0, (int)(tillDate - fromDate).TotalDays + 1))
				{
					DateTime date = fromDate.AddDays(i);
					DailyData shift = unitData.DailyDatas.FirstOrDefault(s => s.Date == date);

					if (shift == null)
					{
						dailyData = new DailyData(date, shiftStartTime, shiftEndTime)
						{
							MoveTime = TimeSpan.Zero
						};

						dailyData.EngineHours =
							ignitions.Sum(
								ign =>
                                {
                                    var interRange = dailyData.Range.GetIntersectionRange(ign.Range);
                                    if (interRange == null)
                                    {
                                        return default(TimeSpan?);
                                    }
                                    return interRange.UpperBound - interRange.LowerBound;
                                });
						unitData.DailyDatas.Add(dailyData);
					}
				}

				foreach (DailyData shift in unitData.DailyDatas.OrderBy(dd => dd.Date))
				{
					// Moving engine hours are the ignition time that overlaps that shift's trips,
					// measured per trip.
					TimeSpan? movingEngineHours =
						trips.Where(m => m.ShiftDate == shift.Date)
							.Sum(
								m =>
									ignitions.Sum(
										ign =>
                                        {
                                            var interRange = m.Range.GetIntersectionRange(ign.Range);
                                            if (interRange == null)
                                            {
                                                return default(TimeSpan?);
                                            }
                                            return interRange.UpperBound - interRange.LowerBound;
                                        }));

					// Idling is engine time spent outside trips: 5 h of engine time with 3 h
					// overlapping trips gives 2 h idling.
					shift.Idling = shift.EngineHours - movingEngineHours;
					// When nothing overlaps the trips the subtraction yields null, so all engine
					// time counts as idling.
					if (shift.Idling == null && shift.EngineHours != null)
					{
						shift.Idling = shift.EngineHours;
					}
				}

				using (var context = AggregateService.DbContextFactory.GetContext(true))
				{
					GenericRepository<SensorBase> sensorRepository = new GenericRepository<SensorBase>(context);
					// The sensors attached to this unit decide which fuel calculations below
					// apply.
					List<SensorBase> sensors = sensorRepository.Query(s => s.ObjectId == equipment.Id).ToList();
					IFuelVolumeSensor fuelVolumeSensor = sensors.GetFuelVolumeSensor();
					FuelConsumptionSensor fuelFlowMeter = sensors.GetMeFlowMeter();
					List<BurnerSensor> burners = sensors.OfType<BurnerSensor>().ToList();

					List<AnalogValue> volumeData = null;
					List<IntervalMonotonicity> monotonies = null;
					// The padding above adds at least one day, so Min and Max have data. Their
					// span bounds every sensor read.
					DateTime fromTime = unitData.DailyDatas.Min(shift => shift.ShiftStart);
					DateTime toTime = unitData.DailyDatas.Max(shift => shift.ShiftEnd);

					// Volume readings and fill/theft intervals are loaded only when a fuel level
					// sensor exists. The code below touches them only under the same check.
					if (fuelVolumeSensor != null)
					{
						fuelVolumeSensor.GetVolumeData(connection, fromTime, toTime, out volumeData, out monotonies);
					}

					// Flow meter readings are cumulative, so each value is turned into the
					// increase since the previous reading; the first reading counts as zero.
					List<ValueBase> fuelMileage = fuelFlowMeter?.GetDbValues(connection, fromTime, toTime)
						.SelectWithPrev((cur, prev, isFirst) => new ValueBase
						{
							Time = cur.Time,
							Value = isFirst ? 0 : cur.Value - prev.Value
						}).ToList();

					// Scan cursors into volumeData: one for shift bounds, one for trip bounds.
					// Both carry across shifts processed in date order, so readings must be
					// time-ordered.
					int analogStartIndex = 0, analogStopIndex = 0;
					foreach (DailyData shift in unitData.DailyDatas.OrderBy(dd => dd.Date))
					{
						// Consumption from the flow meter is the sum of increments in the
						// half-open window [ShiftStart, ShiftEnd).
						shift.Consumed = fuelMileage?.Where(v => v.Time >= shift.ShiftStart && v.Time < shift.ShiftEnd).Sum(v => v.Value);

						if (fuelVolumeSensor != null)
						{
							double? initialVolume = null;
							double? finalVolume = null;
							// The initial volume is the last reading at or before the shift start.
							// The final volume is the last reading up to the shift end. If no
							// reading precedes the start, the initial volume stays null.
							for (int i = analogStartIndex; i < volumeData.Count; i++)
							{
								AnalogValue v = volumeData[i];
								if (v.Time <= shift.ShiftStart)
								{
									initialVolume = finalVolume = v.SmoothedValue;
								}
								else if (v.Time <= shift.ShiftEnd)
								{
									finalVolume = v.SmoothedValue;
								}
								else
								{
									// Steps back one reading so the next shift starts its scan at
									// the last reading at or before this boundary.
									analogStartIndex = i > 0 ? i - 1 : 0;
									break;
								}
							}

							shift.InitialVolume = initialVolume;
							shift.FinalVolume = finalVolume;
							// A fill or theft interval is counted in the shift where it starts.
							shift.Filled = monotonies.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && i.FromTime >= shift.ShiftStart && i.FromTime < shift.ShiftEnd).Sum(i => i.Value);
							shift.Stolen = monotonies.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && i.FromTime >= shift.ShiftStart && i.FromTime < shift.ShiftEnd).Sum(i => i.Value);

							if (fuelFlowMeter == null)
							{
								// Without a flow meter, consumption comes from the level balance:
								// 100 at start, 50 filled, 120 at end and 0 stolen gives 100 + 50
								// − 120 + 0 = 30.
								shift.Consumed = shift.InitialVolume + shift.Filled - shift.FinalVolume + shift.Stolen;
							}
						}

						// Each burner's expected use is its active hours in the shift times its
						// Output. Two hours at Output 3 gives 6.
						double? burnersConsumption = burners.Sum(sens =>
						{
							double? ranges = sens.GetRanges(connection, shift.ShiftStart, shift.ShiftEnd)
								.Sum(i => i.UpperBound - i.LowerBound)?.TotalHours;
							double burnerConsumption = sens.Output;
							return ranges * burnerConsumption;
						});
						// Normal consumption comes from mileage: 200000 × 0.00001 × an economy of
						// 30 gives 60, plus burner use.
						shift.NormalConsumption = shift.Mileage * 0.00001 * (double)equipment.FuelEconomy + burnersConsumption;

						// Trips are taken in start order so analogStopIndex only moves forward
						// within the volume readings.
						foreach (TripBase trip in shift.Trips.OrderBy(t => t.Start))
						{
							double? consumedInMotion = null;
							if (fuelFlowMeter != null)
							{
								// A flow meter takes priority over the level sensor for fuel used
								// while moving.
								consumedInMotion = fuelMileage?.Where(v => v.Time >= trip.Start && v.Time < trip.Stop).Sum(v => v.Value);
							}
							else if (fuelVolumeSensor != null)
							{
								double? initialVolume = null;
								double? finalVolume = null;
								// Uses the same scan as the shift bounds, applied to the trip's
								// start and stop times.
								for (int i = analogStopIndex; i < volumeData.Count; i++)
								{
									AnalogValue v = volumeData[i];
									if (v.Time <= trip.Start)
									{
										initialVolume = finalVolume = v.SmoothedValue;
									}
									else if (v.Time <= trip.Stop)
									{
										finalVolume = v.SmoothedValue;
									}
									else
									{
										analogStopIndex = i > 0 ? i - 1 : 0;
										break;
									}
								}

								double filled = monotonies.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Filling && i.FromTime >= trip.Start && i.FromTime < trip.Stop).Sum(i => i.Value);
								double stolen = monotonies.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Theft && i.FromTime >= trip.Start && i.FromTime < trip.Stop).Sum(i => i.Value);
								consumedInMotion = initialVolume - finalVolume + filled + stolen;
								// Fills and thefts are added back before the negative results from
								// sensor noise are clamped to zero.
								consumedInMotion = (consumedInMotion < 0 ? 0 : consumedInMotion);
							}

							// NullableSum adds this trip to the shift total, so a trip that yields
							// null does not blank the total.
							shift.ConsumedInMotion = new[] { shift.ConsumedInMotion, consumedInMotion }.NullableSum();
						}

						// Consumption in motion is capped at the shift's total consumption.
						if (shift.ConsumedInMotion > shift.Consumed)
						{
							shift.ConsumedInMotion = shift.Consumed;
						}
					}

					// With a flow meter the unit total is the sum of daily totals. Otherwise it
					// uses the unit-level volume balance.
					unitData.Consumed = fuelFlowMeter != null
						? unitData.DailyDatas.SumEx(dd => dd.Consumed)
						: unitData.InitialVolume + unitData.Filled - unitData.FinalVolume + unitData.Stolen;

					// Fuel operations cover the whole span of shifts. The callback fills them with
					// this unit's fuel transactions over the same window.
					List<Operation> operations = GetOperationsList(fuelVolumeSensor, monotonies, connection, AggregateService.Geocoder,
						list => FillTransactions(list, AggregateService.FuelEventsRepository, equipment.Id, fromTime, toTime));
					unitData.Operations.AddRange(operations);
				}
			}

			return unitData;
		}
	}
}
