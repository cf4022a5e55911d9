/*
 * Writes tracks as a GPX 1.1 XML document streamed to a TextWriter. The constructor writes the XML
 * declaration and opens the gpx root, each WriteTrack call appends one complete trk element
 * through the private segment, point and link writers, and Close ends the root. Calls must come in
 * that order, since nothing can be written after Close. Optional values are written only when
 * present, and numbers always use invariant culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Dalrilin.GIS.GPX
{
	public class GpxWriter
	{
		private string _gpxCreator = "Картограф - http://www.kartograf.example";

		private readonly XmlWriter _writer;

		private const string GpxNamespace = "http://www.topografix.com/GPX/1/1";
		private const string GpxVersion = "1.1";

		private const string XmlNamespace = "http://www.w3.org/2001/XMLSchema-instance";
		private const string GpxSchemaLocation = "http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd";

		public GpxWriter(TextWriter writer)
		{
			// Indent puts each element on its own line; with default settings CloseOutput is
			// false, so Close flushes but leaves the caller's TextWriter open.
			_writer = XmlWriter.Create(writer, new XmlWriterSettings {Indent = true});
			// Passing false writes standalone="no" into the XML declaration.
			_writer.WriteStartDocument(false);

			// The root stays open until Close, so every track written later is nested inside it.
			_writer.WriteStartElement("gpx", GpxNamespace);
			_writer.WriteAttributeString("version", GpxVersion);
			_writer.WriteAttributeString("creator", _gpxCreator);
			// Declares the xsi prefix for the XML Schema instance namespace and points validators
			// at the GPX 1.1 schema.
			_writer.WriteAttributeString("xsi", "schemaLocation", XmlNamespace, GpxSchemaLocation);
		}

		public string GpxCreator { get { return _gpxCreator; } set { _gpxCreator = value; } }


		/// <summary>
		/// Child order follows the sequence the GPX 1.1 schema requires (name, cmt, desc, src,
		/// link, number, type, then trkseg), so reordering these blocks gives schema-invalid
		/// output. Null or empty strings and absent numbers are skipped, and empty Links or
		/// Segments simply add nothing.
		/// </summary>
		public void WriteTrack(Track track)
		{
			_writer.WriteStartElement("trk");
			if (!string.IsNullOrEmpty(track.Name))
				_writer.WriteElementString("name", track.Name);

			if (!string.IsNullOrEmpty(track.Comment))
				_writer.WriteElementString("cmt", track.Comment);

			if (!string.IsNullOrEmpty(track.Description))
				_writer.WriteElementString("desc", track.Description);

			if (!string.IsNullOrEmpty(track.Source))
				_writer.WriteElementString("src", track.Source);

			foreach (var link in track.Links)
			{
				WriteLink("link", link);
			}

			// Invariant culture keeps the number free of locale-specific formatting.
			if (track.Number.HasValue)
				_writer.WriteElementString("number", track.Number.Value.ToString(CultureInfo.InvariantCulture));

			if (!string.IsNullOrEmpty(track.Type))
				_writer.WriteElementString("type", track.Type);

			foreach (var segment in track.Segments)
			{
				WriteTrackSegment("trkseg", segment);
			}
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Emits one trkseg with a trkpt for each point, in list order.
		/// </summary>
		private void WriteTrackSegment(string elementName, TrackSegment segment)
		{
			_writer.WriteStartElement(elementName);
			foreach (var point in segment.Points)
			{
				WriteWaypoint("trkpt", point);
			}
			_writer.WriteEndElement();
		}

		/// <summary>
		/// lat and lon come first as attributes, then optional children in the GPX waypoint order.
		/// Text fields that are null, empty or whitespace-only are skipped, but fix is skipped only
		/// when null or empty.
		/// </summary>
		private void WriteWaypoint(string elementName, Waypoint waypoint)
		{
			_writer.WriteStartElement(elementName);

			// Invariant culture forces a dot decimal separator, e.g. 55.75 and never 55,75 under a
			// comma-decimal locale.
			_writer.WriteAttributeString("lat", waypoint.Latitude.ToString(CultureInfo.InvariantCulture));
			_writer.WriteAttributeString("lon", waypoint.Longitude.ToString(CultureInfo.InvariantCulture));

			if (waypoint.Elevation.HasValue)
				_writer.WriteElementString("ele", waypoint.Elevation.Value.ToString(CultureInfo.InvariantCulture));

			if (waypoint.Time.HasValue)
				_writer.WriteElementString("time", waypoint.Time.Value.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'"));

			if (waypoint.MagneticVar.HasValue)
				_writer.WriteElementString("magvar", waypoint.MagneticVar.Value.ToString(CultureInfo.InvariantCulture));

			if (waypoint.GeoidHeight.HasValue)
				_writer.WriteElementString("geoidheight", waypoint.GeoidHeight.Value.ToString(CultureInfo.InvariantCulture));

			if (!string.IsNullOrWhiteSpace(waypoint.Name))
				_writer.WriteElementString("name", waypoint.Name);

			if (!string.IsNullOrWhiteSpace(waypoint.Comment))
				_writer.WriteElementString("cmt", waypoint.Comment);

			if (!string.IsNullOrWhiteSpace(waypoint.Description))
				_writer.WriteElementString("desc", waypoint.Description);

			if (!string.IsNullOrWhiteSpace(waypoint.Source))
				_writer.WriteElementString("src", waypoint.Source);

			foreach (var link in waypoint.Links)
			{
				WriteLink("link", link);
			}

			if (!string.IsNullOrWhiteSpace(waypoint.Symbol))
				_writer.WriteElementString("sym", waypoint.Symbol);

			if (!string.IsNullOrWhiteSpace(waypoint.Type))
				_writer.WriteElementString("type", waypoint.Type);

			if (!string.IsNullOrEmpty(waypoint.FixType))
				_writer.WriteElementString("fix", waypoint.FixType);

			if (waypoint.Satelites.HasValue)
				_writer.WriteElementString("sat", waypoint.Satelites.Value.ToString(CultureInfo.InvariantCulture));

			if (waypoint.Hdop.HasValue)
				_writer.WriteElementString("hdop", waypoint.Hdop.Value.ToString(CultureInfo.InvariantCulture));

			if (waypoint.Vdop.HasValue)
				_writer.WriteElementString("vdop", waypoint.Vdop.Value.ToString(CultureInfo.InvariantCulture));

			if (waypoint.Pdop.HasValue)
				_writer.WriteElementString("pdop", waypoint.Pdop.Value.ToString(CultureInfo.InvariantCulture));

			if (waypoint.AgeOfData.HasValue)
				_writer.WriteElementString("ageofdgpsdata", waypoint.AgeOfData.Value.ToString(CultureInfo.InvariantCulture));

			if (waypoint.DgpsId.HasValue)
				_writer.WriteElementString("dgpsid", waypoint.DgpsId.Value.ToString(CultureInfo.InvariantCulture));

			// An extensions element is opened only when Speed or Course has a value, so an empty
			// one never appears.
			if (waypoint.HasExtensions)
			{
				_writer.WriteStartElement("extensions");
				{
					if (waypoint.Speed.HasValue)
						_writer.WriteElementString("speed", waypoint.Speed.Value.ToString(CultureInfo.InvariantCulture));

					if (waypoint.Course.HasValue)
						_writer.WriteElementString("course", waypoint.Course.Value.ToString(CultureInfo.InvariantCulture));

				}
				_writer.WriteEndElement();
			}
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Href must be set, since it always becomes the href attribute; text and type children are
		/// optional.
		/// </summary>
		private void WriteLink(string elementName, Link link)
		{
			_writer.WriteStartElement(elementName);
			{
				_writer.WriteAttributeString("href", link.Href.ToString());
				if (!string.IsNullOrWhiteSpace(link.Text))
					_writer.WriteElementString("text", link.Text);

				if (!string.IsNullOrWhiteSpace(link.MimeType))
					_writer.WriteElementString("type", link.MimeType);

			}
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Ends the gpx root opened in the constructor, then closes the XmlWriter and flushes its
		/// buffered output.
		/// </summary>
		public void Close()
		{
			_writer.WriteEndElement();
			_writer.Close();
		}
	}

}
