namespace Dalrilin.Reports.WelriZo.Cargo.ShipsDailyReport
{
    /// <summary>
    /// Параметры построения отчета "Ежедневный отчет"
    /// </summary>
    public class ShipsDailyReportParameters : ParametersBase
    {
        /// <summary>
        /// Выбранные суда для построения отчета
        /// </summary>
        public long[] ShipIds { get; set; }

        /// <summary>
        /// Период построения отчета
        /// </summary>
        public ReportInterval Interval { get; set; }
    }
}
