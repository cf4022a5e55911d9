/*
 * Supplies the shared setup of the typed tables. TypedTable names the table, adds plain or key
 * columns and reports TRow as the row type. GroupTable builds on it the common group columns, with
 * lookup by group_id, and GroupRow gives typed access to two of those int columns. Subclasses
 * still override NewRowFromBuilder so that rows are built as TRow.
 */
using System;
using System.Data;

namespace Dalrilin.Data.Database
{
    /// <summary>
    /// Base of the typed tables of the DataSets: typed rows, and a key that numbers new rows
    /// -1, -2, ... until the database gives them their ids.
    /// </summary>
    public abstract class TypedTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
    {
        protected TypedTable(string tableName)
        {
            TableName = tableName;
        }

        protected DataColumn AddKey(string columnName, Type type)
        {
            // Trace: with seed -1 and step -1, the first added row gets -1, the second -2 and the
            // third -3.
            var column = Columns.Add(columnName, type);
            column.AutoIncrement = true;
            column.AutoIncrementSeed = -1;
            column.AutoIncrementStep = -1;
            column.AllowDBNull = false;
            // PrimaryKey is replaced, not extended, so a second AddKey call on one table would
            // leave only the later column as key.
            PrimaryKey = new[] { column };
            return column;
        }

        protected DataColumn AddColumn(string columnName, Type type) => Columns.Add(columnName, type);

        protected override Type GetRowType() => typeof(TRow);
    }

    /// <summary>
    /// The group table the four DataSets share: group_id, parent_id, group_name, group_description,
    /// group_properties.
    /// </summary>
    public abstract class GroupTable<TRow> : TypedTable<TRow> where TRow : GroupRow
    {
        protected GroupTable(string tableName) : base(tableName)
        {
            group_idColumn = AddKey("group_id", typeof(int));
            parent_idColumn = AddColumn("parent_id", typeof(int));
            group_nameColumn = AddColumn("group_name", typeof(string));
            group_descriptionColumn = AddColumn("group_description", typeof(string));
            group_propertiesColumn = AddColumn("group_properties", typeof(string));
        }

        public DataColumn group_idColumn { get; }
        public DataColumn parent_idColumn { get; }
        public DataColumn group_nameColumn { get; }
        public DataColumn group_descriptionColumn { get; }
        public DataColumn group_propertiesColumn { get; }

        /// <summary>
        /// Rows.Find on the group_id key; null when no row matches.
        /// </summary>
        public TRow FindBygroup_id(int group_id) => (TRow)Rows.Find(group_id);
    }

    public abstract class GroupRow : DataRow
    {
        protected GroupRow(DataRowBuilder builder) : base(builder)
        {
        }

        public int group_id
        {
            get => (int)this["group_id"];
            set => this["group_id"] = value;
        }

        public int parent_id
        {
            // The cast throws InvalidCastException if the cell holds DBNull, which parent_id
            // allows.
            get => (int)this["parent_id"];
            set => this["parent_id"] = value;
        }
    }
}
