/*
 * Gives five report kinds explicit numbers 0 to 4, so each value does not depend on declaration
 * order.
 */
namespace Dalrilin.Reports.Deprecated
{
    public enum EReportType
    {
        ReportOnTheHistoryOfDisplacement = 0,

        AnalogSensor = 1,

        DriverLabour = 2,

        SummaryFuelReport = 3,

        NumberOfTrips = 4,
    }
}
