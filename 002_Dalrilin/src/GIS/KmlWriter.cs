/*
 * Serialises stored geofences into a KML 2.2 document written to a stream the caller supplies. The
 * constructor fixes the repository and an optional list of zone ids. Write reads every geofence
 * from the repository, keeps those whose id is in the list (or all of them when the list is null)
 * and emits one Placemark per geofence. Polygon, circle and line geofences each get their own
 * style and geometry markup, sharing ToKmlColor for colours and WriteCoordinates for vertex lists.
 * All coordinates go through one dot-decimal number format, so the output does not depend on the
 * current culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using IPoint = NetTopologySuite.Geometries.Point;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using ILineString = NetTopologySuite.Geometries.LineString;
using Dalrilin.Domain.Repository;
using Dalrilin.GIS.Shapes;

namespace Dalrilin.GIS
{
    public class KmlWriter
    {
        private readonly IGeofenceRepository _geofenceRepository;
        /// <summary>
        /// Null means every geofence is exported; an empty list exports none, because Contains is
        /// then false for every id.
        /// </summary>
        private readonly IList<long> _zoneIDs;

        /// <summary>
        /// Coordinates must use "." as the decimal separator because KML separates x and y with
        /// commas; under a culture that uses "," for decimals, 1.5 would otherwise print as "1,5"
        /// and break the tuple.
        /// </summary>
        private readonly NumberFormatInfo _numberFormatInfo = new NumberFormatInfo
            {
                NumberDecimalSeparator = "."
            };

        public KmlWriter(IGeofenceRepository geofenceRepository, IList<long> zoneIDs = null)
        {
            _geofenceRepository = geofenceRepository;
            _zoneIDs = zoneIDs;
        }

        /// <summary>
        /// The caller owns the stream: the XmlWriter is disposed at the end of the using block,
        /// which flushes its output, but with default settings it leaves the underlying stream
        /// open.
        /// </summary>
        public void Write(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true
            };

            using (var writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                // The root element is placed in the KML 2.2 default namespace; nested elements
                // written without a namespace inherit it.
                writer.WriteStartElement(string.Empty, "kml", @"http://www.opengis.net/kml/2.2");
                // Declares the gx prefix on the root element.
                writer.WriteAttributeString("xmlns", "gx", null, @"http://www.google.com/kml/ext/2.2");
                writer.WriteStartElement("Document");

                // The query is deferred; the repository results are filtered only as the foreach
                // below enumerates them.
                var zonesToExport = _geofenceRepository.GetAll().Where(geofence => _zoneIDs?.Contains(geofence.Id) ?? true);
                foreach (var geofence in zonesToExport)
                {
                    writer.WriteStartElement("Placemark");
                    writer.WriteElementString("name", geofence.Name);

                    Color geofenceColor = geofence.Color ?? ShapeBase.DefaultColor;
                    // The polygon border colour is derived from the fill colour through
                    // ShapeBase.ChangeColorBrightness with a factor of -0.5.
                    Color geofenceBorderColor = ShapeBase.ChangeColorBrightness(geofenceColor, -0.5F);

                    // Geofence types other than these three produce a Placemark that contains only
                    // the name.
                    switch (geofence.Type)
                    {
                        case Domain.Model.GeofenceType.Polygon:
                            writer.WriteElementString("description", geofence.Description);
                            writer.WriteStartElement("Style");
                            writer.WriteStartElement("LineStyle");
                            // Colours are written as KML wants them, aabbggrr in hex.
                            writer.WriteElementString("color", ToKmlColor(geofenceBorderColor));
                            writer.WriteElementString("width", "1");
                            writer.WriteEndElement(); //end LineStyle tag

                            writer.WriteStartElement("PolyStyle");
                            writer.WriteElementString("color", ToKmlColor(geofenceColor));
                            writer.WriteEndElement(); //end PolyStyle tag
                            writer.WriteEndElement(); //end Style tag

                            // The geometry is cast to the type that geofence.Type implies; a
                            // mismatch throws InvalidCastException and stops the export partway
                            // through the document. Only the exterior ring is written, as
                            // outerBoundaryIs.
                            var polygon = (IPolygon) geofence.Geometry;
                            writer.WriteStartElement("Polygon");
                            writer.WriteStartElement("outerBoundaryIs");
                            writer.WriteStartElement("LinearRing");
                            WriteCoordinates(writer, polygon.ExteriorRing);
                            writer.WriteEndElement(); //end LinearRing tag
                            writer.WriteEndElement(); //end outerBoundaryIs tag
                            writer.WriteEndElement(); //end Polygon tag
                            break;

                        case Domain.Model.GeofenceType.Circle:
                            // Circles carry colour and width as attributes on the description
                            // element instead of in a Style block, and then give the centre as a
                            // single Point.
                            writer.WriteStartElement("description");
                            writer.WriteAttributeString("color", ToKmlColor(geofenceColor));
                            writer.WriteAttributeString("width", geofence.Wide.ToString());
                            writer.WriteString(geofence.Description);
                            writer.WriteEndElement(); //end description tag
                            var point = (IPoint) geofence.Geometry;
                            writer.WriteStartElement("Point");
                            writer.WriteStartElement("coordinates");
                            // Uses the same "x,y " format as WriteCoordinates, but the trailing
                            // space is not trimmed here.
                            writer.WriteString(string.Format(_numberFormatInfo, "{0},{1} ", point.X, point.Y));
                            writer.WriteEndElement(); //end coordinates tag
                            writer.WriteEndElement(); //end Point tag
                            break;

                        case Domain.Model.GeofenceType.Line:
                            writer.WriteElementString("description", geofence.Description);
                            writer.WriteStartElement("Style");
                            writer.WriteStartElement("LineStyle");
                            writer.WriteElementString("color", ToKmlColor(geofenceColor));
                            // Line width comes from geofence.Wide, whereas polygon borders always
                            // use width 1.
                            writer.WriteElementString("width", geofence.Wide.ToString());
                            writer.WriteEndElement(); //end LineStyle tag
                            writer.WriteEndElement(); //end Style tag
                            var lineString = (ILineString) geofence.Geometry;
                            writer.WriteStartElement("LineString");
                            WriteCoordinates(writer, lineString);
                            writer.WriteEndElement(); //end LineString tag
                            break;
                    }

                    writer.WriteEndElement(); //end Placemark tag
                }

                writer.WriteEndElement(); //end Document tag
                writer.WriteEndElement(); //end kml tag
            }
        }


        /// <summary>
        /// Reorders ARGB into KML's alpha-blue-green-red hex; for example, opaque red (A=255,
        /// R=255, G=0, B=0) becomes "FF0000FF".
        /// </summary>
        private static string ToKmlColor(Color color)
        {
            return $"{color.A:X2}{color.B:X2}{color.G:X2}{color.R:X2}";
        }

        /// <summary>
        /// Writes one coordinates element that lists every vertex as "x,y", separated by single
        /// spaces; points (1.5,2) and (3,4) give "1.5,2 3,4". An empty line string yields an empty
        /// element.
        /// </summary>
        private void WriteCoordinates(XmlWriter writer, ILineString lineString)
        {
            writer.WriteStartElement("coordinates");
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lineString.NumPoints; i++)
            {
                var point = lineString.GetPointN(i);
                sb.AppendFormat(_numberFormatInfo, "{0},{1} ", point.X, point.Y);
            }

            // TrimEnd drops the space appended after the last point.
            writer.WriteString(sb.ToString().TrimEnd());
            writer.WriteEndElement(); //end coordinates tag
        }
    }
}
