/*
 * Holds the results of a report on parking during business hours. Each EquipmentData owns one
 * DailyData per day, and its totals for shift time, mileage and long stops are summed from those
 * days. Each day's stop count and stop time come from its own Stops list.
 * ParkingDuringBusinessHoursReportData carries the requested period, the file name and the list of
 * equipment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.Reports.Cynovan.ParkingDuringBusinessHours
{
	public class DailyData
	{
		public DateTime Date { get; }
		public DateTime? ShiftStart { get; set; }
		public DateTime? ShiftEnd { get; set; }

		/// <summary>
		/// Null when either shift end is unset, because subtracting a null DateTime? gives null.
		/// </summary>
		public TimeSpan? ShiftDuration => ShiftEnd - ShiftStart;

		public double Mileage { get; set; }

		public int LongStopsNumber => Stops.Count;
		/// <summary>
		/// A null sum of stop durations is reported as zero, so a day with no stops shows zero
		/// time.
		/// </summary>
		public TimeSpan LongStopsDuration => Stops.Sum(stop => stop.Duration) ?? TimeSpan.Zero;

		public List<Stop> Stops { get; } = new List<Stop>();

		[Browsable(false)]
		public Range DayRange { get; }

		[Browsable(false)]
		public Range ShiftRange
		{
			get
			{
				// Null unless both ends are known, so callers must check for null before using it
				// as a range.
				if (ShiftStart == null || ShiftEnd == null)
				{
					return null;
				}

				return new Range(ShiftStart.Value, ShiftEnd.Value);
			}
		}

		public DailyData(DateTime date)
		{
			Date = date;
			// Spans exactly one day from Date. For a Date at midnight this is the whole calendar
			// day.
			DayRange = new Range(Date, Date.AddDays(1));
		}

		public override string ToString()
		{
			// Mileage is divided by 1000 and labelled км with one decimal, so 12345 prints as
			// 12.3.
			return
				$"{ShiftStart} - {ShiftEnd};{Mileage / 1000.0:F1} км; {Stops.Count}";
		}
	}

	public class EquipmentData
	{
		public long EquipmentId { get; set; }
		public string Name { get; set; }
		public string Label { get; set; }

		public TimeSpan? ShiftDuration => DailyDatas.Sum(dd => dd.ShiftDuration);

		public double Mileage => DailyDatas.Sum(dd => dd.Mileage);

		public int LongStopsNumber => DailyDatas.Sum(dd => dd.LongStopsNumber);
		public TimeSpan LongStopsDuration => DailyDatas.Sum(dd => dd.LongStopsDuration) ?? TimeSpan.Zero;

		public List<DailyData> DailyDatas { get; } = new List<DailyData>();
		public List<ReportLine> Lines { get; } = new List<ReportLine>();
	}

	public class ParkingDuringBusinessHoursReportData : IReportData
	{
		public string FileName { get; }

		public DateTime From { get; set; }

		public DateTime Till { get; set; }

		public List<EquipmentData> Equipments { get; set; }

		public ParkingDuringBusinessHoursReportData(string fileName)
		{
			FileName = fileName;
		}
	}
}
