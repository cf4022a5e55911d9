/*
 * Renders report data into a Stimulsoft StiReport, or opens it for design.
 */
using Stimulsoft.Report;

namespace Dalrilin.Reports
{
    public interface IReportRenderer
    {
        StiReport Render(IReportData data);
        void Design(IReportData data, bool clearDs);
    }
}
