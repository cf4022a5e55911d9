namespace Dalrilin.GIS.OSM.Geocoding
{
	/// <summary>
	/// Address parts of a lookup result; property names match its JSON keys.
	/// </summary>
	public class Address
	{
		public string road { get; set; }

		public string house_number { get; set; }

		public string county { get; set; }

		public string state { get; set; }

		public string country { get; set; }
	}
}
