/*
 * Provides shared steps for report handlers, which subclasses run from Execute through services
 * reached via AggregateService. GetOperationsList turns monotonic sensor intervals into Operation
 * rows. It then passes them to an optional callback, such as one wrapping FillTransactions, that
 * merges registered fuel events. Finally it fetches points for rows still without an address
 * through a stored procedure and reverse-geocodes them in one batch. GetTrips splits speed samples
 * into trips inside a period.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Reports
{
    public abstract class ReportHandlerBase
    {
        protected IReportHandlerAggregateService AggregateService;
		protected const int CommandTimeout = 300;

		public abstract IReportData Execute(ParametersBase parameters);

		protected ReportHandlerBase(IReportHandlerAggregateService aggregateService)
		{
			AggregateService = aggregateService;
		}

		/// <summary>
		/// When lls is null no interval rows are made, but the callback and the address lookup
		/// still run on whatever the callback adds.
		/// </summary>
		protected List<Operation> GetOperationsList(IFuelVolumeSensor lls, List<IntervalMonotonicity> intervals
			, PgSqlConnection connection, IGeocoder geocoder, Action<List<Operation>> fillTransactions = null)
		{
			var operationList = new List<Operation>();
			if (lls != null)
			{
				// Undefined intervals are dropped and the rest are sorted by start time, so the
				// list is chronological before the callback appends rows.
				foreach (var ii in intervals.Where(ii => ii.IntervalType != IntervalMonotonicity.EIntervalType.Undefined).OrderBy(ii => ii.BeginTime))
				{
					var op = new Operation
					{
						Beginning = ii.BeginTime,
						End = ii.ToTime,
						InitialVolume = ii.InitialValue,
						FinalVolume = ii.FinalValue,
						Volume = ii.Value,
						TankVolume = lls.TankVolume,
						LocationId = ii.LocationId,
						LocationTime = ii.TimeDeterminingTheLocation
					};
					operationList.Add(op);
				}
			}

			if (fillTransactions != null)
			{
				fillTransactions(operationList);
			}

			// Only rows the callback left without an address and that carry both location keys are
			// geocoded. The points array stays index-aligned with this array.
			Operation[] operationsWithoutAddress = operationList.Where(op =>
			{
				return String.IsNullOrWhiteSpace(op.Address) && op.LocationId.HasValue && op.LocationTime.HasValue;
			}).ToArray();

			IGeometry[] points = new IGeometry[operationsWithoutAddress.Length];

			using (var cmd = new PgSqlCommand("report_get_location", connection) { CommandType = CommandType.StoredProcedure })
			{
				cmd.Parameters.Add("p_location_id", PgSqlType.BigInt);
				cmd.Parameters.Add("p_time_determining_the_location", PgSqlType.TimeStampTZ);
				// The procedure runs once per row. If it returns no row, that point stays null; if
				// it returns several, the last one is kept.
				for (int i = 0; i < operationsWithoutAddress.Length; i++)
				{
					var op = operationsWithoutAddress[i];
					cmd.Parameters["p_location_id"].Value = op.LocationId;
					cmd.Parameters["p_time_determining_the_location"].Value = op.LocationTime;
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							points[i] = reader.GetGeometry("p_point");
						}
					}
				}
			}

			// Addresses are assigned by index, so the geocoder result must hold at least one entry
			// per point, in the same order.
			var addresses = geocoder.ReverseGeocoding(points);
			for (int i = 0; i < operationsWithoutAddress.Length; i++)
			{
				operationsWithoutAddress[i].Address = addresses[i];
			}

			return operationList;
		}

		/// <summary>
		/// Each fuel event of this equipment in the period is taken in time order. Its amount is
		/// added to the positive-volume operation whose range overlaps the event's range. Two
		/// events hitting the same operation sum their amounts, and the later event's address wins.
		/// An event with no match becomes a new zero-length row holding only the registered amount
		/// and the address.
		/// </summary>
		protected static void FillTransactions(List<Operation> list, IFuelEventsRepository fuelEventsRepository, long equipmentId, DateTime fromTime, DateTime tillTime)
		{
			var fuelEvents = fuelEventsRepository.GetByPeriod(fromTime, tillTime).Where(ev => (long?)ev.EquipmentId == equipmentId).OrderBy(ev => ev.Time).ToList();
			foreach (var refueling in fuelEvents)
			{
				// Among overlapping rows, the one whose End is nearest the event time is chosen.
				// For an event at 10:50, a row ending 11:00 beats one ending 10:20. Rows added
				// here have a null Volume, so they are never matched.
				var ops = list.Where(op => op.Volume > 0 && op.Range.GetIntersectionRange(refueling.Range) != null).OrderBy(op => Math.Abs((op.End - refueling.Time).TotalSeconds)).ToList();
				var op = ops.FirstOrDefault();
				if (op != null)
				{
					op.Registered = (op.Registered ?? 0) + refueling.Details.Volume;
					op.Address = refueling.Details.Address;
				}
				else
				{
					op = new Operation{Beginning = refueling.Time, End = refueling.Time, Registered = refueling.Details.Volume, Address = refueling.Details.Address};
					list.Add(op);
				}
			}
		}
		/// <summary>
		/// Consecutive samples with speed above 1 form a trip. The first slower sample after them
		/// closes the trip and is included in it.
		/// </summary>
		protected List<TripBase> GetTrips(IList<(DateTime Time, double Speed, double Mileage)> points, Range<DateTime> period)
		{
			TimeSpan allowableTripInterval = TimeSpan.FromMinutes(3);
			const int minSpeed = 1;

			var trips = new List<TripBase>();
			// Only samples inside the period count. Grouping follows the order of the given list.
			var subpoints = points.Where(p => period.WithinRange(p.Time)).ToList();
			if (!subpoints.Any()) return trips;
			var trip = new List<(DateTime Time, double Speed, double Mileage)>();

			foreach (var point in subpoints)
			{ 
				if (point.Speed > minSpeed)
				{
					trip.Add(point);
				}
				else
				{
					if (trip.Any())
					{
						trip.Add(point);

						// Mileage is the sum of the samples' Mileage values, or 0 when SumEx
						// yields null.
						trips.Add(new TripBase
						{
							Start = trip.Min(p => p.Time),
							Stop = trip.Max(p => p.Time),
							Mileage = trip.SumEx(p => p.Mileage).GetValueOrDefault(),
							MaxSpeed = trip.Max(p => p.Speed)
						});
						trip.Clear();
					}
				}
			}
			// A trip still open after the last sample ends at that sample. It is stretched to the
			// period end when the gap is under 3 minutes; for example, a last sample at 23:58 with
			// a period end of 23:59 gives Stop 23:59.
			if (trip.Any())
			{
				var o = new TripBase
				{
					Start = trip.Min(p => p.Time),
					Stop = trip.Max(p => p.Time),
					Mileage = trip.SumEx(p => p.Mileage).GetValueOrDefault(),
					MaxSpeed = trip.Max(p => p.Speed)
				};
				if (period.UpperBound - o.Stop < allowableTripInterval)
					o.Stop = period.UpperBound;
				trips.Add(o);
				trip.Clear();
			}

			// A moving first sample within 3 minutes of the period start pulls the first trip back
			// to that start. A trip exists in that case because that sample opened one.
			var firstPoint = subpoints.First();
			if (firstPoint.Speed > minSpeed && firstPoint.Time - period.LowerBound < allowableTripInterval)
				trips.First().Start = period.LowerBound;

			// Drops trips of a single sample, whose duration is zero, and trips without mileage.
			return trips.Where(t => t.Duration.TotalSeconds > 0 && t.Mileage > 0).ToList();
		}
    }
}
