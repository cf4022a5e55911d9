/*
 * Typed DataSet with a Trailer table and a TrailerGroup table, built by property initializers and
 * added to Tables in the constructor. Trailer rows take negative ids from AddKey until saved. They
 * are made by NewTrailerRow through the NewRowFromBuilder override and are found by trailer_id;
 * the group table's columns all come from GroupTable.
 */
using System.Data;

namespace Dalrilin.Data.Database
{
    /// <summary>
    /// Trailers and their groups, as get_trailers and get_trailer_groups return them.
    /// </summary>
    public class TrailerDataSet : DataSet
    {
        public TrailerDataSet()
        {
            // Each instance creates its own tables, so adding them here never meets a table owned
            // by another DataSet.
            DataSetName = "TrailerDataSet";
            Tables.Add(Trailer);
            Tables.Add(TrailerGroup);
        }

        public TrailerDataTable Trailer { get; } = new TrailerDataTable();

        public TrailerGroupDataTable TrailerGroup { get; } = new TrailerGroupDataTable();

        public class TrailerDataTable : TypedTable<TrailerRow>
        {
            public TrailerDataTable() : base("Trailer")
            {
                // trailer_id is a non-null long key; the other five columns are plain and accept
                // DBNull.
                trailer_idColumn = AddKey("trailer_id", typeof(long));
                parent_idColumn = AddColumn("parent_id", typeof(int));
                trailer_nameColumn = AddColumn("trailer_name", typeof(string));
                trailer_codeColumn = AddColumn("trailer_code", typeof(string));
                trailer_descriptionColumn = AddColumn("trailer_description", typeof(string));
                trailer_propertiesColumn = AddColumn("trailer_properties", typeof(string));
            }

            public DataColumn trailer_idColumn { get; }
            public DataColumn parent_idColumn { get; }
            public DataColumn trailer_nameColumn { get; }
            public DataColumn trailer_codeColumn { get; }
            public DataColumn trailer_descriptionColumn { get; }
            public DataColumn trailer_propertiesColumn { get; }

            /// <summary>
            /// The row is detached until passed to AddTrailerRow; the cast holds because NewRow
            /// goes through NewRowFromBuilder.
            /// </summary>
            public TrailerRow NewTrailerRow() => (TrailerRow)NewRow();

            /// <summary>
            /// Throws ConstraintException on a repeated trailer_id.
            /// </summary>
            public void AddTrailerRow(TrailerRow row) => Rows.Add(row);

            /// <summary>
            /// Null when the id is not in the table.
            /// </summary>
            public TrailerRow FindBytrailer_id(long trailer_id) => (TrailerRow)Rows.Find(trailer_id);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TrailerRow(builder);
        }

        public class TrailerRow : DataRow
        {
            internal TrailerRow(DataRowBuilder builder) : base(builder)
            {
            }

            public long trailer_id
            {
                get => (long)this["trailer_id"];
                set => this["trailer_id"] = value;
            }

            public int parent_id
            {
                // Throws InvalidCastException when parent_id holds DBNull.
                get => (int)this["parent_id"];
                set => this["parent_id"] = value;
            }
        }

        public class TrailerGroupDataTable : GroupTable<TrailerGroupRow>
        {
            public TrailerGroupDataTable() : base("TrailerGroup")
            {
            }

            /// <summary>
            /// This override is how rows of the group table become TrailerGroupRow, the type that
            /// GroupTable's FindBygroup_id casts to.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TrailerGroupRow(builder);
        }

        public class TrailerGroupRow : GroupRow
        {
            internal TrailerGroupRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
