using System;
using System.Collections.Generic;

namespace Dalrilin.Reports.Speeding
{
	/// <summary>
	/// Данные отчета "Превышение скоростного режима" для ТС.
	/// </summary>
	public class SpeedingReportData : IReportData
	{
		/// <summary>
		/// Fixed base name, in the same role as "trailers_bindings" given to the trailers report
		/// data.
		/// </summary>
		public string FileName => "speeding";

		/// <summary>
		/// Начало периода.
		/// </summary>
		public DateTime From { get; set; }

		/// <summary>
		/// Конец периода.
		/// </summary>
		public DateTime Till { get; set; }
		/// <summary>
		/// Данные отчета для ТС.
		/// </summary>
		public List<UnitData> Units { get; set; }
	}
}
