using Dalrilin.Domain.Model;

namespace Dalrilin.Reports.WelriZo.River.OperationTime
{
    /// <summary>
    /// Управляет формированием отчетной формы сводной информации по использованию судна между двумя датами.
    /// </summary>
    public class OperationTimeReportParameters : ParametersBase
    {
        /// <summary>
        /// Идентификаторы судов.
        /// </summary>
        public long[] ShipIds { get; set; }

        /// <summary>
        /// Интервал отчета
        /// </summary>
        public ReportInterval Interval { get; set; }
    }
}
