/*
 * Turns a point into a formatted address through a Nominatim-style reverse geocoding service over
 * HTTP. The constructor fixes the proxy and the query options shared by every request on one
 * HttpFetcher. Each ReverseGeocoding call adds lat and lon, parses the JSON address object and
 * fills the user's address template from the settings repository. The method returns true only
 * when a template exists and the response has an address object; otherwise, or on any exception,
 * it returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using IPoint = NetTopologySuite.Geometries.Point;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dalrilin.GIS.Geocoding;

namespace Dalrilin.GIS.OSM.Geocoding
{
	public class OSMGeocodingProvider: IGeocodingProvider
	{
		private readonly IGeocodingSettingsRepository _settingsRepository;
		private readonly HttpFetcher _httpFetcher;
		private const string BaseUrl = "https://nominatim.geo.example/reverse?";
		private const string Email = "support@mapping.example";
		/// <summary>
		/// Fixes '.' as the decimal separator for the coordinate text, whatever the current culture
		/// is.
		/// </summary>
		private readonly NumberFormatInfo _numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = "." };

		public OSMGeocodingProvider(IGeocodingSettingsRepository settingsRepository, IProxyProvider proxyProvider)
		{
			_settingsRepository = settingsRepository;

			_httpFetcher = new HttpFetcher(BaseUrl)
							{
								WebProxy = proxyProvider.Proxy
							};

			_httpFetcher.RequestOptions.Add("format=json");
			// zoom=18 asks for building-level detail, and addressdetails=1 asks for the address
			// breakdown read below.
			_httpFetcher.RequestOptions.Add("zoom=18");
			_httpFetcher.RequestOptions.Add("addressdetails=1");
			_httpFetcher.RequestOptions.Add("email=" + Email);
		}

		public bool ReverseGeocoding(IPoint position, ref string address)
		{
			var addressFormat = _settingsRepository.Get().AddressFormat;

			// Without a template there is nothing to fill, so no request is made.
			if(string.IsNullOrEmpty(addressFormat))
			{
				return false;
			}

			try
			{
				// Y is latitude and X is longitude; invariant culture keeps '.' as the decimal
				// point in the query.
				var requestOptions = new HashSet<string>
										{
											string.Format(CultureInfo.InvariantCulture, "lat={0}", position.Y),
											string.Format(CultureInfo.InvariantCulture, "lon={0}", position.X)
										};

				string response = _httpFetcher.GetContent(requestOptions);

				if(!string.IsNullOrEmpty(response))
				{
					var o = ((JObject) JsonConvert.DeserializeObject(response)).GetValue("address") as JObject;

					if(o != null)
					{
						var country = o.GetValue("country");
						var state = o.GetValue("state");
						var county = o.GetValue("county");
						var city = o.GetValue("city");
						var village = o.GetValue("village");
						var town = o.GetValue("town");
						var road = o.GetValue("road");
						var houseNumber = o.GetValue("house_number");

						// When the house number is missing, a fuel station name stands in for it,
						// prefixed with a label.
						var fuelValue = o.GetValue("fuel");

						if(fuelValue != null)
						{
							fuelValue = (JToken) string.Format("АЗС {0}", fuelValue);
						}

						// Each placeholder is replaced, then commas and spaces at both ends are
						// stripped, so an empty part at an edge leaves no stray separator. For
						// example, '[house], [street]' with no house gives ', Main St', which
						// trims to 'Main St'. City falls back to village, then town.
						address = addressFormat.Replace("[house]", string.Format("{0}", houseNumber ?? fuelValue)).Trim(new[] {','}).Trim();
						address = address.Replace("[street]", string.Format("{0}", road)).Trim(new[] {','}).Trim();
						address = address.Replace("[city]", string.Format("{0}", city ?? village ?? town)).Trim(new[] {','}).Trim();
						address = address.Replace("[county]", string.Format("{0}", county)).Trim(new[] {','}).Trim();
						address = address.Replace("[state]", string.Format("{0}", state)).Trim(new[] {','}).Trim();
						address = address.Replace("[country]", string.Format("{0}", country)).Trim(new[] {','}).Trim();

						// Longitude comes first, then latitude, five decimals each, e.g. 37.61730
						// 55.75580.
						var coordinates = position.X.ToString("F5", _numberFormatInfo) + " " + position.Y.ToString("F5", _numberFormatInfo);
						address = address.Replace("[coordinates]", coordinates).Trim(new[] {','}).Trim();

						// Empty inner parts can leave a space before a comma; this closes such
						// gaps.
						address = address.Replace(" ,", ",");

						return true;
					}
				}
			}
// ReSharper disable EmptyGeneralCatchClause
			catch(Exception e)
// ReSharper restore EmptyGeneralCatchClause
			{}

			return false;
		}
	}
}
