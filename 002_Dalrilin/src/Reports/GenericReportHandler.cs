using NLog;

namespace Dalrilin.Reports
{
	/// <summary> Обработчик для конкретного отчёта </summary>
	/// <typeparam name="T">Параметр конкретного отчёта</typeparam>
	public abstract class GenericReportHandler<T> : ReportHandlerBase where T : ParametersBase
	{
		#region Fields

		protected ILogger Logger;

		#endregion

		/// <summary> Конструктор </summary>
		protected GenericReportHandler(IReportHandlerAggregateService aggregateService)
			: base(aggregateService)
		{
			// The logger is named after the declaring generic class, not the concrete handler.
			Logger = LogManager.GetCurrentClassLogger();
		}

		protected abstract IReportData Execute(T parameters);

		/// <summary>
		/// The cast throws if parameters are not of type T; the dispatcher only routes matching
		/// types here.
		/// </summary>
		public override IReportData Execute(ParametersBase parameters)
		{
			return Execute((T)parameters);
		}
	}
}
