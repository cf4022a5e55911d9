/*
 * Builds a TrackSegmentReportData from a list of timed points. The first and last points fix the
 * span, and the trips found within that span give the start, stop, moving time and mileage. The
 * two given positions are reverse geocoded into addresses.
 */
using System;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.Reports.TrackSegment
{
	public class TrackSegmentReportHandler : GenericReportHandler<TrackSegmentReportParameters>
	{
		public TrackSegmentReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
		{
		}

		protected override IReportData Execute(TrackSegmentReportParameters parameters)
		{
			// Name and Label stay null if no equipment is found for the id.
			Domain.Model.Equipment equipment = AggregateService.EquipmentRepository.GetById(parameters.EquipmentId);
			(DateTime time, double lon, double lat) firstPoint = parameters.Points.First();
			(DateTime time, double lon, double lat) lastPoint = parameters.Points.Last();

			var trips = GetTrips(parameters.Points, new Range(firstPoint.time, lastPoint.time));

			var reportData = new TrackSegmentReportData
			{
				EquipmentId = parameters.EquipmentId,
				Name = equipment?.Name,
				Label = equipment?.Label,
				From = firstPoint.time,
				Till = lastPoint.time,
				Start = trips.FirstOrDefault()?.Start,
				Stop = trips.LastOrDefault()?.Stop,
				InitialLocation = AggregateService.Geocoder.ReverseGeocoding(parameters.InitialPosition),
				FinalLocation = AggregateService.Geocoder.ReverseGeocoding(parameters.FinalPosition),
				MoveTime = TimeSpan.FromSeconds(trips.SumEx(t => t.Duration.TotalSeconds) ?? 0),
				Mileage = trips.SumEx(t => t.Mileage) ?? 0,
				Map = parameters.Map
			};
			return reportData;
		}
	}
}
