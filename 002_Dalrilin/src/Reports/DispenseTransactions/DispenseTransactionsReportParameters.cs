/*
 * Carries the dispenser filter, the period and the leak-hiding choice from the wizard to the
 * handler.
 */
using System;
using Dalrilin.Reports;

namespace Dalrilin.Reports.DispenseTransactions
{
    public class DispenseTransactionsReportParameters : ParametersBase
    {
        public long[] UnitIds { get; set; }
        public ReportInterval Interval { get; set; }
        public Boolean HideLeaks { get; set; }
    }
}
