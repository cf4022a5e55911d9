/*
 * Describes a measurement: its name, unit, format and smoothing flag, the readings by time and by
 * race it draws on, and Item entries whose presence enables deletion.
 */
using System.Collections.Generic;

namespace Dalrilin.Sensors.Values
{
	public class Indicator
	{
		public string Name { get; }
		public string Metrics { get; set; }
		public string Format { get; set; }
		public bool UseSmoothing { get; }
		public List<AnalogValue> ValuesOfTime { get; }
		public List<AnalogValue> ValuesOfRace { get; }
		public bool IsDeletionSupported => Items?.Length > 0;
		public Item[] Items { get; set; } = new Item[0];

		public Indicator(string name, bool useSmoothing, List<AnalogValue> valuesOfTime, List<AnalogValue> valuesOfRace)
		{
			Name = name;
			UseSmoothing = useSmoothing;
			ValuesOfTime = valuesOfTime;
			ValuesOfRace = valuesOfRace;
		}

		public static string CreateFormat(string metrics, int precision)
		{
			// E.g. metrics "l" with precision 2 gives "{0,5:F2} l": width 3 + precision, two
			// decimals, then the unit.
			return $"{{0,{3 + precision}:F{precision}}} {metrics}";
		}
	}

	public class Item
	{
		public TableType Type { get; }
		public int Index { get; }
		
		public Item(TableType type, int index)
		{
			Type = type;
			Index = index;
		}
	}
}
