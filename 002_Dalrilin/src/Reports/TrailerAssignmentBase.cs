/*
 * Plain row linking a trailer to equipment from Begin onward. The nullable End and Duration sit
 * beside non-null copies and a Range, all set by callers, since nothing here derives one from
 * another.
 */
using System;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports
{
	public class TrailerAssignmentBase
	{
		public long TrailerId { get; set; }
		public string TrailerName { get; set; }
		public long EquipmentId { get; set; }
		public string EquipmentName { get; set; }

		public DateTime Begin { get; set; }

		public DateTime? End { get; set; }
		public DateTime EndNotNull { get; set; }

		public TimeSpan? Duration { get; set; }
		public TimeSpan DurationNotNull { get; set; }

		public Range<DateTime> Range { get; set; }
	}

}
