/*
 * Carries one driver's assignment to a piece of equipment over time; End and Duration may be null,
 * while EndNotNull, DurationNotNull and Range are set separately.
 */
using System;
using Dalrilin.Domain.Model;

namespace Dalrilin.Reports
{
	public class DriverAssignmentBase
	{
		public long DriverId { get; set; }
		public string DriverName { get; set; }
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
