/*
 * Adds a plotted series to the shared indicator data: unit, display format, optional width, Y axis
 * index, and time/value points.
 */
using Dalrilin.Sensors.Values;
using System.Collections.Generic;

namespace Dalrilin.GIS.Layers.Track.Views
{
	public class LineIndicator : IndicatorBase
	{
		public string Metrics { get; set; }

		public string Format { get; set; }

		public int? Width { get; set; }

		public int? YAxis { get; set; }

		public List<ValueBase> Values { get; } = new List<ValueBase>();

		public LineIndicator(string name)
			: base(name)
		{
		}
	}
}
