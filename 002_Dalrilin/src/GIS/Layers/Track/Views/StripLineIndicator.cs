/*
 * An indicator made of time ranges rather than points, filled through Values; Enabled starts true.
 */
using Dalrilin.Domain.Model;
using System;
using System.Collections.Generic;

namespace Dalrilin.GIS.Layers.Track.Views
{
	public class StripLineIndicator : IndicatorBase
	{
		public List<Range<DateTime>> Values { get; } = new List<Range<DateTime>>();

		public bool Enabled { get; set; } = true;

		public StripLineIndicator(string name)
			: base(name)
		{
		}
	}
}
