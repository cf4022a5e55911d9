/*
 * Imports geofences from a KML file into the geofence and geofence-group repositories. The public
 * Read cleans the text line by line, then joins it into one string and parses it from memory.
 * Cleaning trims lines, drops blank ones, adds the KML namespace to a bare kml tag (which sets
 * isWialon) and pads coordinate-only lines. The private Read flattens the parsed document and
 * creates a new timestamped root group. For each placemark it finds or creates the chain of folder
 * groups under that root and converts the geometry with GetGeometry. It then adds a geofence, or
 * updates one with the same comparable name in the same group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using IPoint = NetTopologySuite.Geometries.Point;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using IPolygon = NetTopologySuite.Geometries.Polygon;
using ILineString = NetTopologySuite.Geometries.LineString;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using SharpKml.Dom.GX;

namespace Dalrilin.GIS
{
    public class KmlReader
    {
        /// <summary>
        /// Fixes "." as the decimal separator so that a circle width such as "12.5" parses the same
        /// under any current culture.
        /// </summary>
        private static readonly NumberFormatInfo NumberFormatInfo = new NumberFormatInfo() { NumberDecimalSeparator = "."};
        /// <summary>
        /// Alpha given to a colour whose alpha is 0, so a fully transparent style colour becomes
        /// partly opaque (150 of 255).
        /// </summary>
        private const int DefaultAlpha = 150;

        private readonly IGeofenceGroupRepository _geofenceGroupRepository;
        private readonly IGeofenceRepository _geofenceRepository;

        public KmlReader(IGeofenceGroupRepository geofenceGroupRepository, IGeofenceRepository geofenceRepository)
        {
            _geofenceGroupRepository = geofenceGroupRepository;
            _geofenceRepository = geofenceRepository;
        }

        /// <summary>
        /// defaultWide is used for lines whose inline style has no width, and for circles without a
        /// width attribute when isWialon is false.
        /// </summary>
        public void Read(string fileName, int defaultWide = 50)
        {
            var isWialon = false;
            var encoding = Encoding.UTF8;
            // Lines are joined with no separator, so the space added to coordinate-only lines
            // keeps tuples apart: "30.1,50.2" and "30.3,50.4" become "30.1,50.2 30.3,50.4".
            // isWialon is set inside the lambda, which only runs while Aggregate enumerates, so
            // the flag is final by the time it is passed on.
            var content = fileName.WriteSafeReadAllLines(encoding).Where(l => !string.IsNullOrWhiteSpace(l))
                .Select(l => l.Trim())
                .Select(l =>
                        {
                            if(l.Contains("<kml>"))
                            {
                                isWialon = true;
                                return l.Replace("<kml>", "<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
                            }
                            // Matches a whole line holding one longitude,latitude tuple with an
                            // optional integer third value, e.g. "-73.5,40.7,0". It does not match
                            // "-73.5,40.7,0.0" or integer-only pairs.
                            if (Regex.IsMatch(l, @"^(?<coordinate>-?\d+\.\d+,-?\d+\.\d+(,-?\d+)?)$", RegexOptions.Compiled))
                            {
                                return l + " ";
                            }
                            return l;
                        })
                .Aggregate(new StringBuilder(), (builder, l) => builder.Append(l)).ToString();
            // The joined text is turned back into bytes with the same UTF-8 encoding it was read
            // with, so KmlFile.Load parses it from memory.
            using (var input = new MemoryStream(encoding.GetBytes(content)))
            {
                Read(input, isWialon, defaultWide);
            }
        }
        private void Read(Stream stream, bool isWialon = false, int defaultWide = 50)
        {
            // Flatten yields every element in the tree, so styles and placemarks are found at any
            // folder depth.
            var container = KmlFile.Load(stream).Root.Flatten().ToArray();
            var styleContainer = container.OfType<Style>().ToList();
            // If even one Style lacks an Id, the dictionary stays empty and no shared-style colour
            // is looked up. Two styles sharing an Id make ToDictionary throw.
            var styles =
                    styleContainer.All(s => s.Id != null)
                            ? styleContainer.ToDictionary(s => s.Id)
                            : new Dictionary<string, Style>();
            // A new root is created on every call, named with the import time in general format.
            // Its Id becomes the ParentId of top-level groups and of placemarks outside any
            // folder.
            var rootGroup = new GeofenceGroup()
                            {
                                    Name = string.Format("imported {0:g}", DateTime.Now)
                            };
            _geofenceGroupRepository.Add(rootGroup);
            foreach(var placemark in container.OfType<Placemark>())
            {
                var parentGroup = default(GeofenceGroup);
                var name = placemark.Name?.Trim() ?? string.Empty;
                var description = placemark.Description?.Text.Trim();
                var type = default(GeofenceType);
                var wide = default(int?);
                var color = default(int?);
                var folder = default(Folder);
                // Walks outward from the placemark's folder, wrapping the group built so far as
                // the only subgroup of a new group per level. For folders A/B/placemark it builds
                // B first, then A with SubGroups [B]. After the loop parentGroup is the outermost
                // folder.
                for (folder = placemark.Parent as Folder; folder != null; folder = folder.Parent as Folder)
                {
                    var group = new GeofenceGroup
                                {
                                        Name = folder.Name?.Trim() ?? string.Empty
                                };
                    if(parentGroup != null)
                    {
                        // This ParentId is provisional; the descent below overwrites it with the
                        // parent's final Id.
                        parentGroup.ParentId = group.Id;
                        group.SubGroups.Add(parentGroup);
                    }
                    parentGroup = group;
                }
                if(parentGroup != null)
                {
                    parentGroup.ParentId = rootGroup?.Id;
                    // The snapshot is taken once per placemark, so groups added during the descent
                    // below are not in it. A later placemark in the same folders does see them and
                    // reuses their Ids.
                    var groups = _geofenceGroupRepository.GetAll().ToArray();
                    // An existing group with the same parent and comparable name lends its Id
                    // instead of adding a duplicate group.
                    var fm = groups.FirstOrDefault(g => g.ParentId == parentGroup.ParentId && g.Name.Comparable() == parentGroup.Name.Comparable());
                    if(fm == null)
                    {
                        _geofenceGroupRepository.Add(parentGroup);
                    }
                    else
                    {
                        parentGroup.Id = fm.Id;
                    }
                    // Descends the single-child chain. Each level hands its final Id to its child,
                    // then resolves that child the same way. The loop ends at the placemark's own
                    // folder, which stays in parentGroup.
                    while(parentGroup.SubGroups.Any())
                    {
                        parentGroup.SubGroups.ForEach(g => g.ParentId = parentGroup.Id);
                        parentGroup = parentGroup.SubGroups.First();
                        fm = groups.FirstOrDefault(g => g.ParentId == parentGroup.ParentId && g.Name.Comparable() == parentGroup.Name.Comparable());
                        if(fm == null)
                        {
                            _geofenceGroupRepository.Add(parentGroup);
                        }
                        else
                        {
                            parentGroup.Id = fm.Id;
                        }
                    }
                }
                else
                {
                    parentGroup = rootGroup;    
                }
                // An extended-data "group" value overrides the folder chain: the placemark goes
                // into a group of that name directly under the root, found or created.
                string groupName = placemark.ExtendedData?.Data.FirstOrDefault(ed => ed.Name == "group")?.Value?.Trim();
                if(!string.IsNullOrEmpty(groupName))
                {
                    var groups = _geofenceGroupRepository.GetAll();
                    parentGroup = new GeofenceGroup()
                                  {
                                          Name = groupName,
                                          ParentId = rootGroup?.Id
                                  };
                    var fm = groups.FirstOrDefault(g => g.ParentId == parentGroup.ParentId && g.Name.Comparable() == parentGroup.Name.Comparable());
                    if(fm == null)
                    {
                        _geofenceGroupRepository.Add(parentGroup);
                    }
                    else
                    {
                        parentGroup.Id = fm.Id;
                    }
                }
                // The "current_crop_name" value is used only when the placemark has no description
                // element.
                description = description ?? placemark.ExtendedData?.Data.FirstOrDefault(ed => ed.Name == "current_crop_name")?.Value?.Trim();
                // A style URL such as "#area" loses its first character to give the style id
                // "area".
                var styleName = placemark.StyleUrl?.ToString().Remove(0, 1);
                if(styleName != null)
                {
                    if(styles.TryGetValue(styleName,out var style))
                    {
                        // Shared-style polygon colour. A line replaces it with its inline colour,
                        // even a null one; a polygon keeps it ahead of its inline colour.
                        color = style.Polygon?.Color?.Argb;
                    }
                }
                // Geometry types that GetGeometry does not convert give null, and the placemark is
                // skipped.
                var geofenceGeometry = GetGeometry(placemark.Geometry);
                if(geofenceGeometry != null)
                {
                    switch(geofenceGeometry)
                    {
                        case ILineString _:
                            type = GeofenceType.Line;
                            // Width comes from the first inline style and is truncated to an int;
                            // the default applies when there is no inline line width.
                            wide = (int?)((placemark.Styles?.FirstOrDefault() as Style)?.Line?.Width) ?? defaultWide;
                            color = (placemark.Styles?.FirstOrDefault() as Style)?.Line?.Color?.Argb;
                            break;
                        case IPoint _:
                            type = GeofenceType.Circle;
                            {
                                // The vendor variant, and this program's export, keep circle width
                                // and colour as attributes of the description element; they are
                                // read by reflection from the non-public "attributes" field of its
                                // base type.
                                var attributes =
                                        ((placemark.Description)?.GetType()?.BaseType)?.GetField("attributes",
                                                                                                 System.Reflection.
                                                                                                         BindingFlags.
                                                                                                         Instance
                                                                                                 | System.Reflection.
                                                                                                         BindingFlags.
                                                                                                         NonPublic);
                                // The colour attribute is read only when the width parses, e.g.
                                // width="25.7" gives Wide 25, and a colour without a width is
                                // ignored.
                                if(attributes?.GetValue(placemark.Description) is List<XmlComponent> xmlAttributes)
                                {
                                    var wideStr =
                                            xmlAttributes.FirstOrDefault(component => component.Name == "width")?
                                                    .Value;
                                    var colorStr =
                                            xmlAttributes.FirstOrDefault(component => component.Name == "color")
                                                    ?.Value;
                                    if(wideStr != null
                                       && double.TryParse(wideStr, NumberStyles.Float, NumberFormatInfo,
                                                          out var wideDouble))
                                    {
                                        wide = (int)wideDouble;
                                        if(colorStr != null)
                                        {
                                            color = Color32.Parse(colorStr).Argb;
                                        }
                                    }
                                }
                                // A vendor circle without a readable width is skipped entirely;
                                // another gets the default width.
                                if(!wide.HasValue)
                                {
                                    if(isWialon)
                                        continue;
                                    wide = defaultWide;
                                }
                            }
                            break;
                        case IPolygon _:
                            type = GeofenceType.Polygon;
                            color = color ?? (placemark.Styles?.FirstOrDefault() as Style)?.Polygon?.Color?.Argb;
                            break;
                        default: throw new ArgumentOutOfRangeException(nameof(geofenceGeometry));
                    }
                    // Matches on group Id and comparable name. A later placemark with the same
                    // name in the same group updates the earlier geofence instead of adding a new
                    // one.
                    var geofence = _geofenceRepository.GetAll().FirstOrDefault(z => z.ParentId == parentGroup?.Id && z.Name.Comparable() == name.Comparable());
                    if(geofence == null)
                    {
                        // The ARGB int becomes a Color, e.g. 0x00FF0000 has alpha 0 and is stored
                        // as red with alpha 150.
                        System.Drawing.Color? c = color == null ? (System.Drawing.Color?)null : System.Drawing.Color.FromArgb(color.Value);
                        var a = c?.A;
                        if(a == 0)
                        {
                            c = System.Drawing.Color.FromArgb(DefaultAlpha, c.Value);
                        }
                        geofence = new Geofence
                                   {
                                           ParentId = parentGroup?.Id,
                                           Name = name,
                                           Description = description,
                                           Color = c,
                                           Type = type,
                                           Geometry = geofenceGeometry,
                                           Wide = wide
                                   };
                        _geofenceRepository.Add(geofence);
                    }
                    else
                    {

                        // On update only type, geometry and width change; name, description,
                        // colour and parent stay as stored.
                        geofence.Type = type;
                        geofence.Geometry = geofenceGeometry;
                        geofence.Wide = wide;
                        _geofenceRepository.Edit(geofence);
                    }
                }
            }
        }
		
		/// <summary>
		/// Converts a KML geometry to a NetTopologySuite one with X as longitude, Y as latitude and
		/// SRID 4326. A MultipleGeometry gives only its first Polygon, or null if it has none.
		/// Polygons keep only their outer boundary, and altitudes are dropped. Any other type gives
		/// null.
		/// </summary>
		private IGeometry GetGeometry(Geometry geometry)
        {
            IGeometry result = null;
            var polygon = geometry as Polygon;
            if(geometry is MultipleGeometry container)
            {
                polygon = container.Geometry.OfType<Polygon>().FirstOrDefault();
                if (polygon != null)
                {
                    var coordinates = polygon.OuterBoundary.LinearRing.Coordinates.Select(c => new Coordinate(c.Longitude, c.Latitude))
                            .ToArray();
                    var shell = new NetTopologySuite.Geometries.LinearRing(coordinates);
                    var polygonGeometry = (IPolygon)new NetTopologySuite.Geometries.Polygon(shell);
                    polygonGeometry.SRID = 4326;
                    result = polygonGeometry;
                }
            }
            else if (polygon != null)
            {
                var coordinates = polygon.OuterBoundary.LinearRing.Coordinates.Select(c => new Coordinate(c.Longitude, c.Latitude))
                    .ToArray();
                var shell = new NetTopologySuite.Geometries.LinearRing(coordinates);
                var polygonGeometry = (IPolygon)new NetTopologySuite.Geometries.Polygon(shell);
                polygonGeometry.SRID = 4326;
                result = polygonGeometry;
            }
            else
            {
                var lineString = geometry as LineString;
                if(lineString != null)
                {
                    var coordinates = lineString.Coordinates.Select(c => new Coordinate(c.Longitude, c.Latitude))
                            .ToArray();
                    var lineStringGeometry = (ILineString)new NetTopologySuite.Geometries.LineString(coordinates);
                    lineStringGeometry.SRID = 4326;
                    result = lineStringGeometry;
                }
                else
                {
                    if(geometry is Point point)
                    {
                        var pointGeometry = (IPoint)new NetTopologySuite.Geometries.Point(point.Coordinate.Longitude, point.Coordinate.Latitude);
                        pointGeometry.SRID = 4326;
                        result = pointGeometry;
                    }
                }
            }
            return result;
        }
    }
}
