/*
 * Holds what the summary report wizard collects: the selected unit ids, the reporting interval, an
 * optional shift with start and end TimeSpans, and whether detailing is on.
 */
namespace Dalrilin.Reports.Summary
{
    #region Using

    using System;
    using System.Diagnostics.CodeAnalysis;

    #endregion


    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
    public class SummaryReportParameters : ParametersBase
    {
        public long[] UnitIds { get; set; }

        public ReportInterval Interval { get; set; }

        public Shift Shift { get; set; }

        public bool Detailing { get; set; }
    }

    public class Shift
    {
        public string Name { get; set; }

        public TimeSpan Start { get; set; }

        public TimeSpan End { get; set; }
    }
}
