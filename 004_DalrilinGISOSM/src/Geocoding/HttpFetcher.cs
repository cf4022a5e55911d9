using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Dalrilin.GIS.OSM.Geocoding
{
	/// <summary>
	/// GETs the base URL followed by the request options and the call's own options, joined with
	/// "&amp;". Calls may run in parallel once the options are set. When the environment variable
	/// DALRILIN_MAP_SERVICES holds a base such as http://127.0.0.1:7080, it replaces the scheme and
	/// host of the base URL, so every map web service is asked there.
	/// </summary>
	public class HttpFetcher
	{
		private readonly string _baseUrl;

		public HttpFetcher(string baseUrl)
		{
			var services = Environment.GetEnvironmentVariable("DALRILIN_MAP_SERVICES");
			_baseUrl = string.IsNullOrEmpty(services)
				? baseUrl
				: services.TrimEnd('/') + baseUrl.Substring(baseUrl.IndexOf('/', baseUrl.IndexOf("://", StringComparison.Ordinal) + 3));
		}

		/// <summary>
		/// Null means no proxy.
		/// </summary>
		public IWebProxy WebProxy { get; set; }

		public List<string> RequestOptions { get; } = new List<string>();

		public string GetContent(IEnumerable<string> requestOptions)
		{
			var request = (HttpWebRequest) WebRequest.Create(_baseUrl + string.Join("&", RequestOptions.Concat(requestOptions)));
			request.Proxy = WebProxy;
			request.UserAgent = "Dalrilin";
			request.Timeout = 15000;

			using (var response = request.GetResponse())
			using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
