namespace Dalrilin.Reports
{
	/// <summary> Информация о конкретном отчёте </summary>
	/// <typeparam name="T">Параметр конкретного отчёта</typeparam>
	public abstract class GenericReportInfo<T> : ReportInfo where T : ParametersBase, new()
	{
		/// <summary> Параметры </summary>
		public T Parameters { get; protected set; }

		/// <summary> Конструктор </summary>
		protected GenericReportInfo()
		{
			// The new() constraint guarantees that every report starts with default parameters.
			Parameters = new T();
		}

		/// <summary> Получить параметры отчёта </summary>
		public override ParametersBase GetParameters()
		{
			return Parameters;
		}
	}
}
