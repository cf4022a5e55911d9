/*
 * Holds what every indicator shares: a fixed name, an optional color, and an optional counter with
 * its unit.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Dalrilin.GIS.Layers.Track.Views
{
	public class IndicatorBase
	{
		public string Name { get; }

		public Color? Color { get; set; }

		public double? Counter { get; set; }

		public string CounterMetrics { get; set; }

		public IndicatorBase(string name)
		{
			Name = name;
		}
	}
}
