/*
 * Routes report parameters to a handler chosen by their exact runtime type, using handler
 * instances the constructor builds by scanning the assembly that contains ReportHandlerBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dalrilin.Reports
{
	public sealed class ReportDispatcher : IReportDispatcher
	{
		#region Fields

		private readonly Dictionary<Type, ReportHandlerBase> _handlers = new Dictionary<Type, ReportHandlerBase>();

		#endregion

		#region Constructors

		/// <summary> Конструктор </summary>
		/// <param name="aggregateService">Агрегация сервисов для работы обработчиков отчётов</param>
		public ReportDispatcher(IReportHandlerAggregateService aggregateService)
		{
			var assembly = Assembly.GetAssembly(typeof (ReportHandlerBase));
			var types = assembly.GetTypes().Where(t => !t.IsAbstract);
			foreach (var type in types)
			{
				// Only classes exactly two levels below ReportHandlerBase qualify, such as X :
				// GenericReportHandler<P>, which is then keyed by P.
				if (type.BaseType == null || type.BaseType.BaseType != typeof (ReportHandlerBase)) continue;
				// Add throws on a second handler for the same parameter type, and each handler
				// needs a constructor taking aggregateService.
				_handlers.Add(type.BaseType.GetGenericArguments().First(), (ReportHandlerBase) Activator.CreateInstance(type, aggregateService));
			}
		}

		#endregion

		#region Methods

		/// <summary> Диспетчеризация </summary>
		/// <param name="parameters">Параметры отчёта</param>
		public IReportData Dispatch(ParametersBase parameters)
		{
			ReportHandlerBase handler;
			// A parameters subclass without its own registered handler yields null.
			return _handlers.TryGetValue(parameters.GetType(), out handler) ? handler.Execute(parameters) : null;
		}

		#endregion
	}
}
