/*
 * Carries the figures of one track segment report for a single unit: the span, the trip start and
 * stop, the end locations, mileage, moving time and a map image.
 */
using System;
using System.Drawing;

namespace Dalrilin.Reports.TrackSegment
{
	public class TrackSegmentReportData : IReportData
	{
		public string FileName { get; } = "track_segment";

		public long EquipmentId { get; set; }

		public string Name { get; set; }
		public string Label { get; set; }

		public DateTime From { get; set; }
		public DateTime Till { get; set; }
		public TimeSpan Duration => Till - From;
		public DateTime? Start { get; set; }
		public DateTime? Stop { get; set; }

		public string InitialLocation { get; set; }
		public string FinalLocation { get; set; }

		public double Mileage { get; set; }

		public TimeSpan MoveTime { get; set; } = TimeSpan.Zero;
		/// <summary>
		/// The part of the span not spent moving: From 10:00, Till 12:00 and MoveTime 1:30 give
		/// 0:30.
		/// </summary>
		public TimeSpan Parkings => Duration - MoveTime;

		public Image Map { get; set; }
	}
}
