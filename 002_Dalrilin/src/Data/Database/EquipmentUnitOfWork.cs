/*
 * Loads equipment and equipment group rows into one typed DataSet through stored procedures, then
 * writes all pending changes back through more stored procedures inside a single ReadCommitted
 * transaction. The repositories built in the constructor share that DataSet, so the edits they
 * make are the rows SaveEquipments sends. Groups are saved before equipment, and each new group's
 * returned id is copied into child rows before equipment is sent. On any failure the transaction
 * is rolled back, every DataSet change is rejected, Rollback is raised and a message box is shown.
 * Deleting a group row moves its children up to that group's parent.
 */
using System;
using System.Data;
using Dalrilin.Domain.Repository;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrilin.Data.Repository;
using Devart.Data.PostgreSql;
using Dalrilin.Domain.Service;
using Dalrilin.Data.Network;
using NLog;

namespace Dalrilin.Data.Database
{
    public class EquipmentUnitOfWork : IEquipmentUnitOfWork
    {
        private readonly IConnectionStringProvider _connectionStringProvider;
        private readonly Connection _connection;

        /// <summary>
        /// The single in-memory store for this unit of work; both repositories and the save logic
        /// read and change this same instance.
        /// </summary>
        private EquipmentDataSet DataSet { get; } = new EquipmentDataSet();
        /// <summary>
        /// Evaluated on each access, so every load and save uses the provider's current connection
        /// string.
        /// </summary>
        private string ConnectionString => _connectionStringProvider.ConnectionString;
        /// <summary>
        /// Evaluated on each access, so loads and saves send whichever session the connection holds
        /// at that moment.
        /// </summary>
        private Guid SessionId => _connection.Session.SessionId.Value;

        public IEquipmentRepository EquipmentRepository { get; }
        public IEquipmentGroupRepository EquipmentGroupRepository { get; }

        /// <summary>
        /// Raised with a null sender, after RejectChanges, so subscribers see the DataSet already
        /// restored.
        /// </summary>
        public event EventHandler Rollback;

        private void OnRollback(EventArgs e)
        {
            Rollback?.Invoke(null, e);
        }

        private readonly Logger _logger = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// The RowDeleting handler is attached before the repositories exist, so every group
        /// deletion made through them triggers the re-parenting of child rows.
        /// </summary>
        public EquipmentUnitOfWork(IConnectionStringProvider connectionStringProvider, IEquipmentDataRepository dataRepository, Connection connection)
        {
            _connectionStringProvider = connectionStringProvider;
            _connection = connection;

            DataSet.EquipmentGroup.RowDeleting += EquipmentGroup_RowDeleting;

            EquipmentRepository = new EquipmentRepository(DataSet, connection, dataRepository);
            EquipmentGroupRepository = new EquipmentGroupRepository(DataSet);
        }
        
        /// <summary>
        /// Both fills share one connection object that is never opened here; a data adapter opens a
        /// closed connection for Fill and closes it again afterwards. Only the equipment query is
        /// limited by session.
        /// </summary>
        public void LoadEquipments()
        {
            DataSet.BeginInit();

            using (var connection = new PgSqlConnection(ConnectionString))
            {
                using (var equipmentCommand = new PgSqlCommand("get_equipments", connection) { CommandType = CommandType.StoredProcedure })
                using (var equipmentDataAdapter = new PgSqlDataAdapter(equipmentCommand))
                {
                    equipmentDataAdapter.SelectCommand.Parameters.Add("p_session_id", PgSqlType.Uuid).Value = SessionId;

                    equipmentDataAdapter.Fill(DataSet.Equipment);
                }

                using (var equipmentGroupCommand = new PgSqlCommand("get_equipment_groups", connection) { CommandType = CommandType.StoredProcedure })
                using (var equipmentGroupDataAdapter = new PgSqlDataAdapter(equipmentGroupCommand))
                {
                    equipmentGroupDataAdapter.Fill(DataSet.EquipmentGroup);
                }
            }

            DataSet.EndInit();
        }

        /// <summary>
        /// Sends group changes first, then equipment changes, on one connection and transaction,
        /// and accepts DataSet changes only after Commit succeeds.
        /// </summary>
        public void SaveEquipments()
        {
            PgSqlTransaction transaction = null;

            using (var connection = new PgSqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    // Every group and equipment command is enlisted in this transaction, so
                    // nothing is committed unless both adapters finish.
                    transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                    // AcceptChangesDuringUpdate is false, so rows keep their Added, Modified or
                    // Deleted state after their command runs; the later Select calls and
                    // RejectChanges on failure depend on that, and AcceptChanges happens only
                    // after Commit.
                    using (var equipmentGroupDataAdapter = new PgSqlDataAdapter
                    {
                        MissingSchemaAction = MissingSchemaAction.AddWithKey,
                        AcceptChangesDuringUpdate = false
                    })
                    {
                        // The handler is attached only to the group adapter, since only new group
                        // ids have to be copied into child rows.
                        equipmentGroupDataAdapter.RowUpdated += EquipmentGroupDataAdapter_RowUpdated;

                        equipmentGroupDataAdapter.InsertCommand = new PgSqlCommand("add_equipment_group", connection) { CommandType = CommandType.StoredProcedure };
                        // OutputParameters copies the procedure's output group_id into the
                        // inserted row's group_id column.
                        equipmentGroupDataAdapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;
                        var equipmentGroupInsertParams = equipmentGroupDataAdapter.InsertCommand.Parameters;
                        equipmentGroupInsertParams.Add("p_parent_id", PgSqlType.Int4).SourceColumn = "parent_id";
                        equipmentGroupInsertParams.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        equipmentGroupInsertParams.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        equipmentGroupInsertParams.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";
                        equipmentGroupInsertParams.Add("group_id", PgSqlType.Int4).SourceColumn = "group_id";
                        // This output parameter carries no p_ prefix, unlike the inputs.
                        equipmentGroupInsertParams["group_id"].Direction = ParameterDirection.Output;

                        equipmentGroupDataAdapter.UpdateCommand = new PgSqlCommand("edit_group", connection) { CommandType = CommandType.StoredProcedure };
                        var equipmentGroupUpdateParams = equipmentGroupDataAdapter.UpdateCommand.Parameters;
                        equipmentGroupUpdateParams.Add("p_group_id", PgSqlType.Int4).SourceColumn = "group_id";
                        equipmentGroupUpdateParams.Add("p_parent_id", PgSqlType.Int4).SourceColumn = "parent_id";
                        equipmentGroupUpdateParams.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        equipmentGroupUpdateParams.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        equipmentGroupUpdateParams.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";

                        equipmentGroupDataAdapter.DeleteCommand = new PgSqlCommand("delete_group", connection) { CommandType = CommandType.StoredProcedure };
                        equipmentGroupDataAdapter.DeleteCommand.Parameters.Add("p_group_id", PgSqlType.Int4).SourceColumn = "group_id";

                        equipmentGroupDataAdapter.InsertCommand.Transaction = transaction;
                        equipmentGroupDataAdapter.UpdateCommand.Transaction = transaction;
                        equipmentGroupDataAdapter.DeleteCommand.Transaction = transaction;

                        // Inserts go first so new groups receive their ids and the RowUpdated
                        // handler rewrites children's parent_id; rows changed that way become
                        // Modified and are sent by the next call.
                        equipmentGroupDataAdapter.Update(DataSet.EquipmentGroup.Select((string)null, null, DataViewRowState.Added));
                        equipmentGroupDataAdapter.Update(DataSet.EquipmentGroup.Select((string)null, null, DataViewRowState.ModifiedCurrent));
                        // Deletes go last, after children re-parented by the RowDeleting handler
                        // have already been written as modified rows.
                        equipmentGroupDataAdapter.Update(DataSet.EquipmentGroup.Select((string)null, null, DataViewRowState.Deleted));
                    }

                    // Runs after the group saves, so equipment parent_id values already refer to
                    // ids returned by the server.
                    using (var equipmentDataAdapter = new PgSqlDataAdapter
                    {
                        MissingSchemaAction = MissingSchemaAction.AddWithKey,
                        AcceptChangesDuringUpdate = false
                    })
                    {
                        equipmentDataAdapter.InsertCommand = new PgSqlCommand("add_equipment", connection) { CommandType = CommandType.StoredProcedure };
                        var equipmentInsertParams = equipmentDataAdapter.InsertCommand.Parameters;

                        // The session id is a fixed value rather than a source column, so every
                        // inserted row sends the same session.
                        equipmentInsertParams.Add("p_session_id", PgSqlType.Uuid).Value = SessionId;
                        equipmentInsertParams.Add("p_parent_id", PgSqlType.Int4).SourceColumn = "parent_id";
                        equipmentInsertParams.Add("p_equipment_name", PgSqlType.Text).SourceColumn = "equipment_name";
                        equipmentInsertParams.Add("p_equipment_label", PgSqlType.Text).SourceColumn = "equipment_label";
                        equipmentInsertParams.Add("p_equipment_unique_id", PgSqlType.Text).SourceColumn = "equipment_unique_id";
                        equipmentInsertParams.Add("p_equipment_phone", PgSqlType.Text).SourceColumn = "equipment_phone";
                        equipmentInsertParams.Add("p_equipment_description", PgSqlType.Text).SourceColumn = "equipment_description";
                        equipmentInsertParams.Add("p_equipment_properties", PgSqlType.Text).SourceColumn = "equipment_properties";
                        equipmentInsertParams.Add("p_equipment_vin", PgSqlType.Text).SourceColumn = "equipment_vin";
                        equipmentInsertParams.Add("p_equipment_reg", PgSqlType.Text).SourceColumn = "equipment_reg";
                        equipmentInsertParams.Add("p_equipment_brand", PgSqlType.Text).SourceColumn = "equipment_brand";
                        equipmentInsertParams.Add("p_equipment_model", PgSqlType.Text).SourceColumn = "equipment_model";
                        equipmentInsertParams.Add("p_equipment_manufacture_year", PgSqlType.Date).SourceColumn = "equipment_manufacture_year";
                        equipmentInsertParams.Add("p_equipment_color", PgSqlType.Text).SourceColumn = "equipment_color";
                        equipmentInsertParams.Add("p_equipment_fuel_economy", PgSqlType.Numeric).SourceColumn = "equipment_fuel_economy";
                        equipmentInsertParams.Add("p_equipment_locked", PgSqlType.Timestamp).SourceColumn = "equipment_locked";
                        equipmentInsertParams.Add("p_driver_id", PgSqlType.Int8).SourceColumn = "driver_id";
                        equipmentInsertParams.Add("equipment_id", PgSqlType.Int8).SourceColumn = "equipment_id";
                        equipmentInsertParams["equipment_id"].Direction = ParameterDirection.Output;
                        // The output equipment_id is copied back into each inserted row.
                        equipmentDataAdapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;

                        equipmentDataAdapter.UpdateCommand = new PgSqlCommand("edit_equipment", connection) { CommandType = CommandType.StoredProcedure };
                        var equipmentUpdateParams = equipmentDataAdapter.UpdateCommand.Parameters;

                        equipmentUpdateParams.Add("p_session_id", PgSqlType.Uuid).Value = SessionId;
                        equipmentUpdateParams.Add("p_equipment_id", PgSqlType.Int8).SourceColumn = "equipment_id";
                        equipmentUpdateParams.Add("p_parent_id", PgSqlType.Int4).SourceColumn = "parent_id";
                        equipmentUpdateParams.Add("p_equipment_name", PgSqlType.Text).SourceColumn = "equipment_name";
                        equipmentUpdateParams.Add("p_equipment_label", PgSqlType.Text).SourceColumn = "equipment_label";
                        equipmentUpdateParams.Add("p_equipment_unique_id", PgSqlType.Text).SourceColumn = "equipment_unique_id";
                        equipmentUpdateParams.Add("p_equipment_phone", PgSqlType.Text).SourceColumn = "equipment_phone";
                        equipmentUpdateParams.Add("p_equipment_description", PgSqlType.Text).SourceColumn = "equipment_description";
                        equipmentUpdateParams.Add("p_equipment_properties", PgSqlType.Text).SourceColumn = "equipment_properties";
                        equipmentUpdateParams.Add("p_equipment_vin", PgSqlType.Text).SourceColumn = "equipment_vin";
                        equipmentUpdateParams.Add("p_equipment_reg", PgSqlType.Text).SourceColumn = "equipment_reg";
                        equipmentUpdateParams.Add("p_equipment_brand", PgSqlType.Text).SourceColumn = "equipment_brand";
                        equipmentUpdateParams.Add("p_equipment_model", PgSqlType.Text).SourceColumn = "equipment_model";
                        equipmentUpdateParams.Add("p_equipment_manufacture_year", PgSqlType.Date).SourceColumn = "equipment_manufacture_year";
                        equipmentUpdateParams.Add("p_equipment_color", PgSqlType.Text).SourceColumn = "equipment_color";
                        equipmentUpdateParams.Add("p_equipment_fuel_economy", PgSqlType.Numeric).SourceColumn = "equipment_fuel_economy";
                        equipmentUpdateParams.Add("p_equipment_locked", PgSqlType.Timestamp).SourceColumn = "equipment_locked";
                        equipmentUpdateParams.Add("p_driver_id", PgSqlType.Int8).SourceColumn = "driver_id";

                        equipmentDataAdapter.DeleteCommand = new PgSqlCommand("delete_equipment", connection) { CommandType = CommandType.StoredProcedure };
                        var equipmentDeleteParams = equipmentDataAdapter.DeleteCommand.Parameters;

                        equipmentDeleteParams.Add("p_session_id", PgSqlType.Uuid).Value = SessionId;
                        // A delete sends only the session and the row's equipment_id.
                        equipmentDeleteParams.Add("p_equipment_id", PgSqlType.Int8).SourceColumn = "equipment_id";

                        equipmentDataAdapter.InsertCommand.Transaction = transaction;
                        equipmentDataAdapter.UpdateCommand.Transaction = transaction;
                        equipmentDataAdapter.DeleteCommand.Transaction = transaction;

                        // The whole table is passed, so the adapter sends inserts, updates and
                        // deletes in one call, each row according to its state.
                        equipmentDataAdapter.Update(DataSet.Equipment);
                    }

                    // If Commit throws, AcceptChanges is skipped and the catch block rejects
                    // everything.
                    transaction.Commit();
                    DataSet.AcceptChanges();
                }
                catch (Exception exception)
                {
                    try
                    {
                        // The transaction is null when Open or BeginTransaction failed, so there
                        // is nothing to roll back.
                        transaction?.Rollback();
                    }
                    catch (Exception ex)
                    {
                        // A failed rollback is only logged, so the original exception is still
                        // handled and reported below.
                        _logger.Warn(ex, "Откат транзакции при попытке сохранения объектов.");
                    }

                    // This discards every change since the last AcceptChanges, including edits
                    // never sent to the server, and restores deleted rows.
                    DataSet.RejectChanges();
                    OnRollback(EventArgs.Empty);

                    _logger.Warn(exception, "Сохранение объектов.");

                    // Pulls the key column and value out of a PostgreSQL unique-violation detail
                    // such as "Key (equipment_unique_id)=(X1) already exists.", where the id group
                    // captures X1.
                    var re = new Regex(@"\((?<name>.+)\)=\((?<id>.+)\)");
                    switch (exception)
                    {
                        // Any unique violation in the transaction lands here, whichever table
                        // raised it, provided its detail text matches the pattern.
                        case PgSqlException ex when ex.ProcedureName == "_bt_check_unique" && re.IsMatch(ex.DetailMessage):
                            var uniqueId = re.Match(ex.DetailMessage).Groups["id"].Value;
                            System.Windows.Forms.MessageBox.Show($"Объект с таким уникальным UID '{uniqueId}' уже создан в системе", "Сохранение объектов", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;

                        default:
                            // Every other failure shows the exception text, with an empty string
                            // when Message is null.
                            System.Windows.Forms.MessageBox.Show(exception.Message ?? "", "Сохранение объектов", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            break;
                    }
                }
                finally
                {
                    // The using block also disposes the connection; this closes it explicitly
                    // whether the save succeeded or failed.
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Fires before the row is marked deleted, so group_id and parent_id can still be read.
        /// Child groups and equipment that are not deleted move to the deleted group's parent:
        /// deleting group 5 whose parent is 2 sets parent_id 2 on every live row that had 5, and
        /// null when group 5 had no parent.
        /// </summary>
        private void EquipmentGroup_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            var groupRow = (EquipmentDataSet.EquipmentGroupRow)e.Row;

            // Rows whose parent_id is null never equal group_id, so they are left alone; ToList
            // takes a snapshot before the rows are changed.
            DataSet.EquipmentGroup.Where(row => row.RowState != DataRowState.Deleted && row.Field<int?>(DataSet.EquipmentGroup.parent_idColumn) == groupRow.group_id).ToList().ForEach(row => row.SetField(DataSet.EquipmentGroup.parent_idColumn, groupRow.Field<int?>(DataSet.EquipmentGroup.parent_idColumn)));
            DataSet.Equipment.Where(row => row.RowState != DataRowState.Deleted && row.Field<int?>(DataSet.Equipment.parent_idColumn) == groupRow.group_id).ToList().ForEach(row => row.SetField(DataSet.Equipment.parent_idColumn, groupRow.Field<int?>(DataSet.EquipmentGroup.parent_idColumn)));
        }

        private void EquipmentGroupDataAdapter_RowUpdated(object sender, PgSqlRowUpdatedEventArgs e)
        {
            // Only inserts produce a new server id, so updates and deletes need no follow-up.
            if (e.StatementType != StatementType.Insert)
                return;

            var row = (EquipmentDataSet.EquipmentGroupRow)e.Row;

            var oldId = (int)row[DataSet.EquipmentGroup.group_idColumn, DataRowVersion.Original];
            var newId = (int)row[DataSet.EquipmentGroup.group_idColumn, DataRowVersion.Current];

            // Every live child group and equipment row whose parent_id equals oldId is switched to
            // newId, so later updates and the equipment inserts send the server id.
            DataSet.EquipmentGroup.Where(r => r.RowState != DataRowState.Deleted && r.Field<int?>(DataSet.EquipmentGroup.parent_idColumn) == oldId).ToList().ForEach(r => r.parent_id = newId);
            DataSet.Equipment.Where(r => r.RowState != DataRowState.Deleted && r.Field<int?>(DataSet.Equipment.parent_idColumn) == oldId).ToList().ForEach(r => r.parent_id = newId);
        }
    }
}
