/*
 * Inputs for the trips report: the selected unit ids and the report interval.
 */
using System;
using Dalrilin.Domain;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.Reports.Trips
{
	public class TripsReportParameters : ParametersBase
	{
		public long[] EquipmentIds { get; set; }

		public ReportInterval Interval { get; set; }
	}
}
