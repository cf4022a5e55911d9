/*
 * Lists the available reports as ReportInfo entries.
 */
using System.Collections.Generic;
using Dalrilin.Reports;

namespace Dalrilin.Domain.Repository
{
    public interface IReportsRepository
    {
        List<ReportInfo> GetReports();
    }
}
