/*
 * Maps Equipment objects to and from rows of the Equipment table in the shared DataSet. Add, Edit
 * and Delete change rows through SetFields, and reads build new objects through CreateEquipment.
 * Each object that is built also fetches its Data from the data repository by the row's id, so
 * every row read costs one extra lookup. SetCounters does not use the DataSet at all and sends a
 * request over the connection instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrilin.Data.Database;
using Dalrilin.Data.Network;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Vehicle edits go into the in-memory DataSet and persist when EquipmentUnitOfWork saves it.
    /// Each vehicle read carries the latest live data; counters go straight to the server.
    /// </summary>
    public class EquipmentRepository : IEquipmentRepository
    {
        public event EventHandler Changed;

        /// <summary>
        /// Changed is raised only here. No other method in this class raises it, so listeners learn
        /// of edits only when a caller invokes this.
        /// </summary>
        public void PerformChanged() => Changed?.Invoke(this, EventArgs.Empty);

        private readonly EquipmentDataSet _dataSet;
        private readonly Connection _connection;
        /// <summary>
        /// Supplies the Data of each Equipment built by CreateEquipment.
        /// </summary>
        private readonly IEquipmentDataRepository _dataRepository;

        public EquipmentRepository(EquipmentDataSet dataSet, Connection connection, IEquipmentDataRepository dataRepository)
        {
            _dataSet = dataSet;
            _connection = connection;
            _dataRepository = dataRepository;
        }

        /// <summary>
        /// The row is filled before it joins the table, so it is added with all of its fields
        /// already set.
        /// </summary>
        public void Add(Equipment equipment)
        {
            var record = _dataSet.Equipment.NewEquipmentRow();
            SetFields(record, equipment);
            _dataSet.Equipment.AddEquipmentRow(record);
        }

        public void Edit(Equipment equipment)
        {
            var record = _dataSet.Equipment.FindByequipment_id(equipment.Id);
            // An id with no matching row is ignored without error, and nothing is added in its
            // place.
            if (record == null)
            {
                return;
            }

            SetFields(record, equipment);
        }

        public void Delete(Equipment equipment)
        {
            // A missing id does nothing. In ADO.NET, Delete removes a row still in the Added state
            // outright, while a loaded row is only marked Deleted until the save.
            _dataSet.Equipment.FindByequipment_id(equipment.Id)?.Delete();
        }

        public IEnumerable<Equipment> GetAll()
        {
            // Deleted rows stay in the table until the save and throw on field access, so they are
            // skipped. The query is deferred, so each enumeration rebuilds the objects and repeats
            // the data lookups.
            return _dataSet.Equipment
                .Where(r => r.RowState != DataRowState.Deleted)
                .Select(CreateEquipment);
        }

        public Equipment GetById(long? id)
        {
            // A null id gives null without a table lookup.
            if (!id.HasValue)
            {
                return null;
            }

            var row = _dataSet.Equipment.FindByequipment_id(id.Value);
            return row == null ? null : CreateEquipment(row);
        }

        public void SetCounters(Equipment equipment, double mileage, double engineHours)
        {
            // The counters go only to the server and are never written to the DataSet, so saving
            // the unit of work does not carry them.
            _connection.Request(new SetCountersRequestProto
            {
                EquipmentId = equipment.Id,
                Mileage = mileage,
                EngineHours = engineHours
            });
        }

        /// <summary>
        /// SetField writes a null property as DBNull, which leaves the column empty. The key column
        /// is left untouched.
        /// </summary>
        private void SetFields(EquipmentDataSet.EquipmentRow record, Equipment equipment)
        {
            var table = _dataSet.Equipment;
            record.SetField(table.parent_idColumn, equipment.ParentId);
            record.SetField(table.equipment_nameColumn, equipment.Name);
            record.SetField(table.equipment_labelColumn, equipment.Label);
            record.SetField(table.equipment_unique_idColumn, equipment.UID);
            record.SetField(table.equipment_phoneColumn, equipment.Phone);
            record.SetField(table.equipment_descriptionColumn, equipment.Description);
            record.SetField(table.equipment_propertiesColumn, equipment.PropertiesText);
            record.SetField(table.equipment_vinColumn, equipment.VIN);
            record.SetField(table.equipment_regColumn, equipment.Registration);
            record.SetField(table.equipment_brandColumn, equipment.Brand);
            record.SetField(table.equipment_modelColumn, equipment.Model);
            record.SetField(table.equipment_manufacture_yearColumn, equipment.ManufactureYear);
            record.SetField(table.equipment_colorColumn, equipment.Color);
            record.SetField(table.equipment_fuel_economyColumn, equipment.FuelEconomy);
            record.SetField(table.equipment_lockedColumn, equipment.Locked);
            record.SetField(table.driver_idColumn, equipment.DriverId);
        }

        /// <summary>
        /// Each column is read with a nullable type, so an empty column gives null. Fuel economy is
        /// the exception and falls back to 0, so an empty value that is read and then saved back
        /// through SetFields is stored as 0.
        /// </summary>
        private Equipment CreateEquipment(EquipmentDataSet.EquipmentRow row)
        {
            var table = _dataSet.Equipment;
            return new Equipment
            {
                Id = row.equipment_id,
                ParentId = row.Field<int?>(table.parent_idColumn),
                Name = row.Field<string>(table.equipment_nameColumn),
                Label = row.Field<string>(table.equipment_labelColumn),
                UID = row.Field<string>(table.equipment_unique_idColumn),
                Phone = row.Field<string>(table.equipment_phoneColumn),
                Description = row.Field<string>(table.equipment_descriptionColumn),
                PropertiesText = row.Field<string>(table.equipment_propertiesColumn),
                VIN = row.Field<string>(table.equipment_vinColumn),
                Registration = row.Field<string>(table.equipment_regColumn),
                Brand = row.Field<string>(table.equipment_brandColumn),
                Model = row.Field<string>(table.equipment_modelColumn),
                ManufactureYear = row.Field<DateTime?>(table.equipment_manufacture_yearColumn),
                Color = row.Field<string>(table.equipment_colorColumn),
                FuelEconomy = row.Field<decimal?>(table.equipment_fuel_economyColumn) ?? 0,
                Locked = row.Field<DateTime?>(table.equipment_lockedColumn),
                DriverId = row.Field<long?>(table.driver_idColumn),
                Data = _dataRepository.GetById(row.equipment_id),
            };
        }
    }
}
