/*
 * Maps Geofence objects to and from rows of the Zone table in the shared DataSet, with the same
 * add, edit, delete and read pattern used for equipment. SetFields stores the colour as its ARGB
 * integer, the type as its enum name and the geometry as PostGIS binary, and CreateGeofence
 * reverses each step. The draw geometry, area and perimeter columns are only read here and never
 * written. Changed is raised only through PerformChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using IPolygon = NetTopologySuite.Geometries.Polygon;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Zone edits go into the in-memory DataSet and persist when GeofenceUnitOfWork saves it. The
    /// geometry is stored as WKB; the drawn polygon, area and perimeter are what the database works
    /// out on save.
    /// </summary>
    public class GeofenceRepository : IGeofenceRepository
    {
        public event EventHandler Changed;

        public void PerformChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// One reader and one writer serve every instance. The reader builds geometries with a
        /// default GeometryFactory.
        /// </summary>
        private static readonly PostGisReader PostGisReader = new PostGisReader(new GeometryFactory());
        private static readonly PostGisWriter PostGisWriter = new PostGisWriter();

        private readonly GeofenceDataSet _dataSet;

        public GeofenceRepository(GeofenceDataSet dataSet)
        {
            _dataSet = dataSet;
        }

        public void Add(Geofence geofence)
        {
            var record = _dataSet.Zone.NewZoneRow();
            SetFields(record, geofence);
            _dataSet.Zone.AddZoneRow(record);
        }

        public void Edit(Geofence geofence)
        {
            var record = _dataSet.Zone.FindByzone_id(geofence.Id);
            // A missing id is ignored without error.
            if (record == null)
            {
                return;
            }

            SetFields(record, geofence);
        }

        public void Delete(Geofence geofence)
        {
            // A missing id does nothing. A row added since the last save is removed outright,
            // while a loaded row is only marked Deleted until the save.
            _dataSet.Zone.FindByzone_id(geofence.Id)?.Delete();
        }

        public IEnumerable<Geofence> GetAll()
        {
            // Deleted rows would throw on field access, so they are skipped. The query is
            // deferred, so each enumeration builds new objects and parses the geometries again.
            return _dataSet.Zone
                .Where(r => r.RowState != DataRowState.Deleted)
                .Select(CreateGeofence);
        }

        public Geofence GetById(long id)
        {
            var row = _dataSet.Zone.FindByzone_id(id);
            return row == null ? null : CreateGeofence(row);
        }

        private void SetFields(GeofenceDataSet.ZoneRow record, Geofence geofence)
        {
            var table = _dataSet.Zone;
            record.SetField(table.parent_idColumn, geofence.ParentId);
            record.SetField(table.zone_nameColumn, geofence.Name);
            record.SetField(table.zone_descriptionColumn, geofence.Description);
            record.SetField(table.zone_propertiesColumn, geofence.PropertiesText);
            // The colour is stored as its ARGB integer, so Color.Red becomes -65536. No colour
            // stores DBNull.
            record.SetField(table.zone_colorColumn, geofence.Color?.ToArgb());
            // The type is stored by name and parsed back by CreateGeofence, so rows saved under a
            // member name that is later renamed can no longer be read.
            record.SetField(table.zone_typeColumn, geofence.Type.ToString());
            // A null geometry is stored as DBNull and is never passed to the writer.
            record.SetField(table.zone_geometryColumn, geofence.Geometry == null ? null : PostGisWriter.Write(geofence.Geometry));
            record.SetField(table.zone_wideColumn, geofence.Wide);
        }

        private Geofence CreateGeofence(GeofenceDataSet.ZoneRow row)
        {
            var table = _dataSet.Zone;
            var color = row.Field<int?>(table.zone_colorColumn);
            var geometry = row.Field<byte[]>(table.zone_geometryColumn);
            var drawGeometry = row.Field<byte[]>(table.zone_draw_geometryColumn);
            // Enum.Parse throws if the stored type name is empty or is not a member of
            // GeofenceType, so one such row stops the enumeration in GetAll. The draw geometry
            // becomes Polygon only when it parses to a polygon; any other shape gives null.
            return new Geofence
            {
                Id = row.zone_id,
                ParentId = row.Field<int?>(table.parent_idColumn),
                Name = row.Field<string>(table.zone_nameColumn),
                Description = row.Field<string>(table.zone_descriptionColumn),
                PropertiesText = row.Field<string>(table.zone_propertiesColumn),
                Color = color.HasValue ? Color.FromArgb(color.Value) : (Color?)null,
                Type = (GeofenceType)Enum.Parse(typeof(GeofenceType), row.Field<string>(table.zone_typeColumn)),
                Geometry = geometry == null ? null : PostGisReader.Read(geometry),
                Wide = row.Field<int?>(table.zone_wideColumn),
                Polygon = drawGeometry == null ? null : PostGisReader.Read(drawGeometry) as IPolygon,
                Area = row.Field<double?>(table.zone_areaColumn),
                Perimeter = row.Field<double?>(table.zone_perimeterColumn),
            };
        }
    }
}
