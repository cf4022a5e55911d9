using System;
using GMap.NET.MapProviders;

namespace Dalrilin.GIS.OSM.Controls
{
	/// <summary>
	/// A user-defined tile source; urlFormat holds {z}, {x} and {y}.
	/// </summary>
	public class CustomMapProvider : GMapProvider
	{
		public CustomMapProvider(Guid id, string name, string urlFormat) : base(id, name, urlFormat)
		{
		}
	}
}
