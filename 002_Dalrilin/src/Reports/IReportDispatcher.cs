/*
 * Turns report parameters into report data.
 */
namespace Dalrilin.Reports
{
    public interface IReportDispatcher
    {
        IReportData Dispatch(ParametersBase parameters);
    }
}
