/*
 * Report data exposing a read-only file name.
 */
namespace Dalrilin.Reports
{
    public interface IReportData
    {
        string FileName { get; }
    }
}
