/*
 * Typed DataSet holding an Equipment table and an EquipmentGroup table; property initializers
 * create both before the constructor adds them to Tables. The Equipment table's key comes from
 * AddKey, so rows added locally carry negative ids. Rows are made, added and found by key through
 * the typed wrappers, with NewRowFromBuilder making each new row an EquipmentRow. The group table
 * takes all its columns from GroupTable. Only the id and parent_id have typed accessors on the
 * row; other columns are read through the indexer or the column properties.
 */
using System;
using System.Data;

namespace Dalrilin.Data.Database
{
    /// <summary>
    /// Vehicles and their groups, as get_equipments and get_equipment_groups return them.
    /// </summary>
    public class EquipmentDataSet : DataSet
    {
        public EquipmentDataSet()
        {
            DataSetName = "EquipmentDataSet";
            Tables.Add(Equipment);
            Tables.Add(EquipmentGroup);
        }

        public EquipmentDataTable Equipment { get; } = new EquipmentDataTable();

        public EquipmentGroupDataTable EquipmentGroup { get; } = new EquipmentGroupDataTable();

        public class EquipmentDataTable : TypedTable<EquipmentRow>
        {
            public EquipmentDataTable() : base("Equipment")
            {
                // equipment_id is a long key, while parent_id is an int, the same type as group_id
                // in the group table.
                equipment_idColumn = AddKey("equipment_id", typeof(long));
                parent_idColumn = AddColumn("parent_id", typeof(int));
                equipment_nameColumn = AddColumn("equipment_name", typeof(string));
                equipment_labelColumn = AddColumn("equipment_label", typeof(string));
                equipment_unique_idColumn = AddColumn("equipment_unique_id", typeof(string));
                equipment_phoneColumn = AddColumn("equipment_phone", typeof(string));
                equipment_descriptionColumn = AddColumn("equipment_description", typeof(string));
                equipment_propertiesColumn = AddColumn("equipment_properties", typeof(string));
                equipment_vinColumn = AddColumn("equipment_vin", typeof(string));
                equipment_regColumn = AddColumn("equipment_reg", typeof(string));
                equipment_brandColumn = AddColumn("equipment_brand", typeof(string));
                equipment_modelColumn = AddColumn("equipment_model", typeof(string));
                // The manufacture year and the locked value are stored as DateTime and fuel
                // economy as decimal; setting a cell to a value that cannot convert to its column
                // type throws.
                equipment_manufacture_yearColumn = AddColumn("equipment_manufacture_year", typeof(DateTime));
                equipment_colorColumn = AddColumn("equipment_color", typeof(string));
                equipment_fuel_economyColumn = AddColumn("equipment_fuel_economy", typeof(decimal));
                equipment_lockedColumn = AddColumn("equipment_locked", typeof(DateTime));
                // driver_id has the same name and long type as the Driver table's key in
                // DriverDataSet, but no constraint here ties the two.
                driver_idColumn = AddColumn("driver_id", typeof(long));
            }

            public DataColumn equipment_idColumn { get; }
            public DataColumn parent_idColumn { get; }
            public DataColumn equipment_nameColumn { get; }
            public DataColumn equipment_labelColumn { get; }
            public DataColumn equipment_unique_idColumn { get; }
            public DataColumn equipment_phoneColumn { get; }
            public DataColumn equipment_descriptionColumn { get; }
            public DataColumn equipment_propertiesColumn { get; }
            public DataColumn equipment_vinColumn { get; }
            public DataColumn equipment_regColumn { get; }
            public DataColumn equipment_brandColumn { get; }
            public DataColumn equipment_modelColumn { get; }
            public DataColumn equipment_manufacture_yearColumn { get; }
            public DataColumn equipment_colorColumn { get; }
            public DataColumn equipment_fuel_economyColumn { get; }
            public DataColumn equipment_lockedColumn { get; }
            public DataColumn driver_idColumn { get; }

            /// <summary>
            /// NewRow builds through the NewRowFromBuilder override below, so the cast to
            /// EquipmentRow holds; the row stays detached until AddEquipmentRow.
            /// </summary>
            public EquipmentRow NewEquipmentRow() => (EquipmentRow)NewRow();

            /// <summary>
            /// Rows.Add throws ConstraintException when another row already has the same
            /// equipment_id.
            /// </summary>
            public void AddEquipmentRow(EquipmentRow row) => Rows.Add(row);

            /// <summary>
            /// Returns null for an unknown id.
            /// </summary>
            public EquipmentRow FindByequipment_id(long equipment_id) => (EquipmentRow)Rows.Find(equipment_id);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EquipmentRow(builder);
        }

        public class EquipmentRow : DataRow
        {
            internal EquipmentRow(DataRowBuilder builder) : base(builder)
            {
            }

            public long equipment_id
            {
                get => (long)this["equipment_id"];
                set => this["equipment_id"] = value;
            }

            public int parent_id
            {
                // Reading throws InvalidCastException if the cell holds DBNull.
                get => (int)this["parent_id"];
                set => this["parent_id"] = value;
            }
        }

        public class EquipmentGroupDataTable : GroupTable<EquipmentGroupRow>
        {
            public EquipmentGroupDataTable() : base("EquipmentGroup")
            {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new EquipmentGroupRow(builder);
        }

        public class EquipmentGroupRow : GroupRow
        {
            internal EquipmentGroupRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
