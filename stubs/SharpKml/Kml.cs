// Replacement for SharpKml (not served by any registry): reads the KML 2.2 elements that 002/GIS/KmlReader.cs uses, with System.Xml.Linq.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SharpKml.Base;
using SharpKml.Dom;

namespace SharpKml.Base
{
    /// <summary>A name/value pair, here an attribute of an element that has no property of its own.</summary>
    public class XmlComponent
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>A longitude/latitude[/altitude] tuple.</summary>
    public class Vector
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
    }

    /// <summary>A KML colour, written aabbggrr.</summary>
    public struct Color32
    {
        /// <summary>The colour as ARGB (alpha in the top byte), as System.Drawing.Color.FromArgb takes it.</summary>
        public int Argb { get; private set; }

        public static Color32 Parse(string value)
        {
            var abgr = uint.Parse(value.Trim().TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color32 { Argb = (int)((abgr & 0xFF00FF00) | ((abgr & 0xFF) << 16) | ((abgr >> 16) & 0xFF)) };
        }
    }
}

namespace SharpKml.Dom
{
    public abstract class Element
    {
        /// <summary>The element's XML attributes other than id (KmlReader reads this field by reflection from Description's base type).</summary>
        private List<XmlComponent> attributes = new List<XmlComponent>();
        internal readonly List<Element> children = new List<Element>();

        internal List<XmlComponent> Attributes => attributes;
        public string Id { get; set; }
        public Element Parent { get; internal set; }
        public IEnumerable<Element> Children => children;
    }

    public class Kml : Element
    {
        public Feature Feature => children.OfType<Feature>().FirstOrDefault();
    }

    public class Description : Element
    {
        public string Text { get; set; }
    }

    public class Data : Element
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class ExtendedData : Element
    {
        public IEnumerable<Data> Data => children.OfType<Data>();
    }

    public abstract class StyleSelector : Element { }

    public class LineStyle : Element
    {
        public Color32? Color { get; set; }
        public double? Width { get; set; }
    }

    public class PolygonStyle : Element
    {
        public Color32? Color { get; set; }
    }

    public class Style : StyleSelector
    {
        public LineStyle Line => children.OfType<LineStyle>().FirstOrDefault();
        public PolygonStyle Polygon => children.OfType<PolygonStyle>().FirstOrDefault();
    }

    public abstract class Feature : Element
    {
        public string Name { get; set; }
        public Description Description => children.OfType<Description>().FirstOrDefault();
        public ExtendedData ExtendedData => children.OfType<ExtendedData>().FirstOrDefault();
        public Uri StyleUrl { get; set; }
        public IEnumerable<StyleSelector> Styles => children.OfType<StyleSelector>();
    }

    public abstract class Container : Feature
    {
        public IEnumerable<Feature> Features => children.OfType<Feature>();
    }

    public class Document : Container { }

    public class Folder : Container { }

    public class Placemark : Feature
    {
        public Geometry Geometry => children.OfType<Geometry>().FirstOrDefault();
    }

    public abstract class Geometry : Element { }

    public class Point : Geometry
    {
        public Vector Coordinate { get; set; }
    }

    public class LineString : Geometry
    {
        public List<Vector> Coordinates { get; set; }
    }

    public class LinearRing : Geometry
    {
        public List<Vector> Coordinates { get; set; }
    }

    public class OuterBoundary : Element
    {
        public LinearRing LinearRing => children.OfType<LinearRing>().FirstOrDefault();
    }

    public class Polygon : Geometry
    {
        /// <summary>
        /// Only the outer ring can be reached here: this stub has no InnerBoundary, unlike
        /// SharpKml's Polygon, which also lists its inner rings (the holes).
        /// </summary>
        public OuterBoundary OuterBoundary => children.OfType<OuterBoundary>().FirstOrDefault();
    }

    public class MultipleGeometry : Geometry
    {
        public IEnumerable<Geometry> Geometry => children.OfType<Geometry>();
    }
}

namespace SharpKml.Dom.GX
{
    /// <summary>Google's KML extension namespace; its elements are skipped when reading.</summary>
    public static class GXNamespace
    {
        public const string Uri = "http://www.google.com/kml/ext/2.2";
    }
}

namespace SharpKml.Engine
{
    public static class ElementExtensions
    {
        /// <summary>The element and all its descendants, in document order.</summary>
        public static IEnumerable<Element> Flatten(this Element element)
        {
            yield return element;
            foreach (var child in element.Children)
                foreach (var e in child.Flatten())
                    yield return e;
        }
    }

    public class KmlFile
    {
        private const string KmlNamespace = "http://www.opengis.net/kml/2.2";

        public Element Root { get; private set; }

        public static KmlFile Load(Stream input)
        {
            var root = XDocument.Load(input).Root;
            return new KmlFile { Root = root == null ? null : Build(root, null) };
        }

        /// <summary>KML 2.2 elements (or elements in no namespace); others, such as gx: and atom:, are skipped.</summary>
        private static IEnumerable<XElement> Kml(XElement x) =>
            x.Elements().Where(c => c.Name.NamespaceName == KmlNamespace || c.Name.NamespaceName == "");

        private static string Child(XElement x, string name) => Kml(x).FirstOrDefault(c => c.Name.LocalName == name)?.Value;

        private static double? Number(string s) =>
            double.TryParse(s?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?)null;

        private static Color32? Colour(XElement x)
        {
            var s = Child(x, "color");
            return string.IsNullOrWhiteSpace(s) ? (Color32?)null : Color32.Parse(s);
        }

        /// <summary>Whitespace-separated "lon,lat[,alt]" tuples.</summary>
        private static List<Vector> Coordinates(XElement x) =>
            (Child(x, "coordinates") ?? "").Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.Split(','))
                .Where(p => p.Length >= 2)
                .Select(p => new Vector { Longitude = Number(p[0]) ?? 0, Latitude = Number(p[1]) ?? 0, Altitude = p.Length > 2 ? Number(p[2]) : null })
                .ToList();

        private static Element Build(XElement x, Element parent)
        {
            Element e;
            switch (x.Name.LocalName)
            {
                case "kml": e = new Kml(); break;
                case "Document": e = new Document(); break;
                case "Folder": e = new Folder(); break;
                case "Placemark": e = new Placemark(); break;
                case "description": e = new Description { Text = x.Value }; break;
                case "ExtendedData": e = new ExtendedData(); break;
                case "Data": e = new Data { Name = (string)x.Attribute("name"), Value = Child(x, "value") }; break;
                case "Style": e = new Style(); break;
                case "LineStyle": e = new LineStyle { Color = Colour(x), Width = Number(Child(x, "width")) }; break;
                case "PolyStyle": e = new PolygonStyle { Color = Colour(x) }; break;
                case "Point": e = new Point { Coordinate = Coordinates(x).FirstOrDefault() }; break;
                case "LineString": e = new LineString { Coordinates = Coordinates(x) }; break;
                case "LinearRing": e = new LinearRing { Coordinates = Coordinates(x) }; break;
                case "outerBoundaryIs": e = new OuterBoundary(); break;
                case "Polygon": e = new Polygon(); break;
                case "MultiGeometry": e = new MultipleGeometry(); break;
                // Any other element is dropped together with everything beneath it, including
                // innerBoundaryIs and any tag this switch does not name. SharpKml instead keeps
                // elements it does not recognise as UnknownElement.
                default: return null;
            }
            e.Parent = parent;
            e.Id = (string)x.Attribute("id");
            e.Attributes.AddRange(x.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "id")
                .Select(a => new XmlComponent { Name = a.Name.LocalName, Value = a.Value }));
            if (e is Feature feature)
            {
                feature.Name = Child(x, "name");
                var styleUrl = Child(x, "styleUrl")?.Trim();
                if (!string.IsNullOrEmpty(styleUrl))
                    feature.StyleUrl = new Uri(styleUrl, UriKind.RelativeOrAbsolute);
            }
            foreach (var c in Kml(x))
            {
                var child = Build(c, e);
                if (child != null) e.children.Add(child);
            }
            return e;
        }
    }
}
