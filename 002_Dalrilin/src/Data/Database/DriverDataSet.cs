/*
 * Typed DataSet holding a Driver table and a DriverGroup table, each with typed column properties
 * and a typed row class. Property initializers build both tables before the constructor body adds
 * them to Tables. New rows come from NewDriverRow, which reaches NewRowFromBuilder and so yields a
 * DriverRow; AddDriverRow attaches it, and FindBydriver_id looks it up by the primary key that
 * AddKey set. No relation between the two tables is declared here.
 */
using System.Data;

namespace Dalrilin.Data.Database
{
    /// <summary>
    /// Drivers and their groups, as get_drivers and get_driver_groups return them.
    /// </summary>
    public class DriverDataSet : DataSet
    {
        /// <summary>
        /// The initializers of Driver and DriverGroup have already run, so both tables exist when
        /// they are added.
        /// </summary>
        public DriverDataSet()
        {
            DataSetName = "DriverDataSet";
            Tables.Add(Driver);
            Tables.Add(DriverGroup);
        }

        public DriverDataTable Driver { get; } = new DriverDataTable();

        public DriverGroupDataTable DriverGroup { get; } = new DriverGroupDataTable();

        public class DriverDataTable : TypedTable<DriverRow>
        {
            public DriverDataTable() : base("Driver")
            {
                // AddKey makes driver_id the primary key and numbers new rows -1, -2 and so on;
                // the remaining columns allow DBNull.
                driver_idColumn = AddKey("driver_id", typeof(long));
                parent_idColumn = AddColumn("parent_id", typeof(int));
                driver_surnameColumn = AddColumn("driver_surname", typeof(string));
                driver_firstnameColumn = AddColumn("driver_firstname", typeof(string));
                driver_patronymicColumn = AddColumn("driver_patronymic", typeof(string));
                driver_phoneColumn = AddColumn("driver_phone", typeof(string));
                driver_codeColumn = AddColumn("driver_code", typeof(string));
                driver_descriptionColumn = AddColumn("driver_description", typeof(string));
                driver_propertiesColumn = AddColumn("driver_properties", typeof(string));
            }

            public DataColumn driver_idColumn { get; }
            public DataColumn parent_idColumn { get; }
            public DataColumn driver_surnameColumn { get; }
            public DataColumn driver_firstnameColumn { get; }
            public DataColumn driver_patronymicColumn { get; }
            public DataColumn driver_phoneColumn { get; }
            public DataColumn driver_codeColumn { get; }
            public DataColumn driver_descriptionColumn { get; }
            public DataColumn driver_propertiesColumn { get; }

            /// <summary>
            /// The row stays detached until it is passed to AddDriverRow.
            /// </summary>
            public DriverRow NewDriverRow() => (DriverRow)NewRow();

            public void AddDriverRow(DriverRow row) => Rows.Add(row);

            /// <summary>
            /// Rows.Find returns null when no row has this key, and the cast keeps that null.
            /// </summary>
            public DriverRow FindBydriver_id(long driver_id) => (DriverRow)Rows.Find(driver_id);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DriverRow(builder);
        }

        public class DriverRow : DataRow
        {
            internal DriverRow(DataRowBuilder builder) : base(builder)
            {
            }

            public long driver_id
            {
                get => (long)this["driver_id"];
                set => this["driver_id"] = value;
            }

            public int parent_id
            {
                // The cast throws InvalidCastException when the cell holds DBNull, which parent_id
                // allows.
                get => (int)this["parent_id"];
                set => this["parent_id"] = value;
            }
        }

        public class DriverGroupDataTable : GroupTable<DriverGroupRow>
        {
            public DriverGroupDataTable() : base("DriverGroup")
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DriverGroupRow(builder);
        }

        public class DriverGroupRow : GroupRow
        {
            internal DriverGroupRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
