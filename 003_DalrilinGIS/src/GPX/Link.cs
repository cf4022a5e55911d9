/*
 * Holds one GPX link: a target URI plus optional text and MIME type.
 */
using System;

namespace Dalrilin.GIS.GPX
{
	public class Link
	{
		public System.Uri Href { get; set; }

		public string Text { get; set; }

		public string MimeType { get; set; }
	}
}
