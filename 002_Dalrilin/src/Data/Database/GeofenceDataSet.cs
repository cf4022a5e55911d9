/*
 * Typed DataSet with a Zone table and a GeofenceGroup table, both created by property initializers
 * and then added to Tables by the constructor. Zone rows get negative ids from AddKey until saved.
 * They are made through NewZoneRow, which yields a ZoneRow by way of NewRowFromBuilder, and are
 * found by zone_id with FindByzone_id. The group table inherits its five columns from GroupTable.
 */
using System.Data;

namespace Dalrilin.Data.Database
{
    /// <summary>
    /// Zones and their groups, as get_zones and get_geofence_groups return them.
    /// </summary>
    public class GeofenceDataSet : DataSet
    {
        public GeofenceDataSet()
        {
            DataSetName = "GeofenceDataSet";
            Tables.Add(Zone);
            Tables.Add(GeofenceGroup);
        }

        /// <summary>
        /// Each DataSet instance gets its own table objects, so two sets never share a Zone table.
        /// </summary>
        public ZoneDataTable Zone { get; } = new ZoneDataTable();

        public GeofenceGroupDataTable GeofenceGroup { get; } = new GeofenceGroupDataTable();

        public class ZoneDataTable : TypedTable<ZoneRow>
        {
            public ZoneDataTable() : base("Zone")
            {
                zone_idColumn = AddKey("zone_id", typeof(long));
                parent_idColumn = AddColumn("parent_id", typeof(int));
                zone_nameColumn = AddColumn("zone_name", typeof(string));
                zone_descriptionColumn = AddColumn("zone_description", typeof(string));
                zone_propertiesColumn = AddColumn("zone_properties", typeof(string));
                // Colour and width are int columns, area and perimeter are double, and the two
                // geometry columns hold raw byte arrays that this set does not interpret.
                zone_colorColumn = AddColumn("zone_color", typeof(int));
                zone_typeColumn = AddColumn("zone_type", typeof(string));
                zone_geometryColumn = AddColumn("zone_geometry", typeof(byte[]));
                zone_wideColumn = AddColumn("zone_wide", typeof(int));
                zone_draw_geometryColumn = AddColumn("zone_draw_geometry", typeof(byte[]));
                zone_areaColumn = AddColumn("zone_area", typeof(double));
                zone_perimeterColumn = AddColumn("zone_perimeter", typeof(double));
            }

            public DataColumn zone_idColumn { get; }
            public DataColumn parent_idColumn { get; }
            public DataColumn zone_nameColumn { get; }
            public DataColumn zone_descriptionColumn { get; }
            public DataColumn zone_propertiesColumn { get; }
            public DataColumn zone_colorColumn { get; }
            public DataColumn zone_typeColumn { get; }
            public DataColumn zone_geometryColumn { get; }
            public DataColumn zone_wideColumn { get; }
            public DataColumn zone_draw_geometryColumn { get; }
            public DataColumn zone_areaColumn { get; }
            public DataColumn zone_perimeterColumn { get; }

            /// <summary>
            /// The new ZoneRow is detached and joins the table only through AddZoneRow.
            /// </summary>
            public ZoneRow NewZoneRow() => (ZoneRow)NewRow();

            /// <summary>
            /// Adding a second row with an existing zone_id throws ConstraintException, since
            /// zone_id is the primary key.
            /// </summary>
            public void AddZoneRow(ZoneRow row) => Rows.Add(row);

            /// <summary>
            /// Returns null when no row has that zone_id.
            /// </summary>
            public ZoneRow FindByzone_id(long zone_id) => (ZoneRow)Rows.Find(zone_id);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ZoneRow(builder);
        }

        public class ZoneRow : DataRow
        {
            internal ZoneRow(DataRowBuilder builder) : base(builder)
            {
            }

            public long zone_id
            {
                get => (long)this["zone_id"];
                set => this["zone_id"] = value;
            }

            public int parent_id
            {
                // Throws InvalidCastException when parent_id holds DBNull, which the column
                // permits.
                get => (int)this["parent_id"];
                set => this["parent_id"] = value;
            }
        }

        public class GeofenceGroupDataTable : GroupTable<GeofenceGroupRow>
        {
            /// <summary>
            /// The group columns and the group_id key come from the GroupTable constructor.
            /// </summary>
            public GeofenceGroupDataTable() : base("GeofenceGroup")
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new GeofenceGroupRow(builder);
        }

        public class GeofenceGroupRow : GroupRow
        {
            internal GeofenceGroupRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
