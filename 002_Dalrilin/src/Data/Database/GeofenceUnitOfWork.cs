/*
 * Loads geofence groups and zones from PostgreSQL stored procedures into one shared in-memory
 * dataset, which both repositories wrap, and writes pending changes back in a single transaction.
 * Saving sends groups before zones, so database-assigned group ids can be copied into child rows
 * before those rows are sent. Deleting a group in memory first reattaches its children to the
 * deleted group's parent. If a save fails, the transaction is rolled back, every pending in-memory
 * change is discarded, Rollback subscribers are notified and an error box is shown.
 */
using System;
using System.Data;
using System.Linq;
using Devart.Data.PostgreSql;
using NLog;
using System.Windows.Forms;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Database
{
    public class GeofenceUnitOfWork : IGeofenceUnitOfWork
    {
        private readonly IConnectionStringProvider _connectionStringProvider;
        /// <summary>
        /// Read from the provider on every use, so a changed connection string takes effect on the
        /// next load or save.
        /// </summary>
        private string ConnectionString => _connectionStringProvider.ConnectionString;

        private readonly Logger _logger = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// The one dataset shared by both repositories and by load and save; edits made through
        /// either repository are what SaveZones sends.
        /// </summary>
        public GeofenceDataSet DataSet { get; } = new GeofenceDataSet();

        public IGeofenceRepository GeofenceRepository { get; }

        public IGeofenceGroupRepository GeofenceGroupRepository { get; }

        public event EventHandler Rollback;

        private void OnRollback(EventArgs e)
        {
            // The sender is passed as null, so handlers cannot use it to tell which unit of work
            // raised the event.
            Rollback?.Invoke(null, e);
        }

        public GeofenceUnitOfWork(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;

            //Перемещение зон в родительской группе при удалении группы.
            DataSet.GeofenceGroup.RowDeleting += GeofenceGroup_RowDeleting;

            // Both repositories get the same DataSet instance, so they see each other's edits and
            // the parent_id rewrites done by the handlers below.
            GeofenceRepository = new GeofenceRepository(DataSet);
            GeofenceGroupRepository = new GeofenceGroupRepository(DataSet);
        }

        public void LoadZones()
        {
            // The connection is never opened here; each Fill opens and closes it itself. Groups
            // are filled before zones.
            DataSet.BeginInit();

            using (var connection = new PgSqlConnection(ConnectionString))
            {
                // Fill does not clear the table first, so a second LoadZones adds rows, or
                // refreshes rows whose primary key matches.
                using (var command = new PgSqlCommand("get_geofence_groups", connection) { CommandType = CommandType.StoredProcedure })
                using (var adapter = new PgSqlDataAdapter(command))
                    adapter.Fill(DataSet.GeofenceGroup);


                using (var command = new PgSqlCommand("get_zones", connection) { CommandType = CommandType.StoredProcedure })
                using (var adapter = new PgSqlDataAdapter(command))
                    adapter.Fill(DataSet.Zone);
            }

            DataSet.EndInit();
        }

        public void SaveZones()
        {
            // Declared outside the try so the catch can roll it back; it is still null if Open or
            // BeginTransaction throws, hence the null check there.
            PgSqlTransaction transaction = null;
            using (var connection = new PgSqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    // With AcceptChangesDuringUpdate off, rows keep their Added, Modified or
                    // Deleted state after each Update. A failure in the zone pass can then still
                    // be undone by RejectChanges, and AcceptChanges runs only after the commit.
                    var groupDataAdapter = new PgSqlDataAdapter
                    {
                        MissingSchemaAction = MissingSchemaAction.AddWithKey,
                        AcceptChangesDuringUpdate = false
                    };
                    using (var adapter = groupDataAdapter)
                    {
                        // Only the group adapter has this handler: it repoints child rows once an
                        // inserted group gets its database id.
                        adapter.RowUpdated += GeofenceGroupDataAdapter_RowUpdated;

                        adapter.InsertCommand = new PgSqlCommand("add_geofence_group", connection) { CommandType = CommandType.StoredProcedure};
                        // Output parameters are written back into the row, so group_id takes the
                        // id returned by add_geofence_group.
                        adapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;
                        adapter.InsertCommand.Parameters.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        adapter.InsertCommand.Parameters.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        adapter.InsertCommand.Parameters.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        adapter.InsertCommand.Parameters.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";
                        adapter.InsertCommand.Parameters.Add("group_id", PgSqlType.Int).SourceColumn = "group_id";
                        adapter.InsertCommand.Parameters["group_id"].Direction = ParameterDirection.Output;

                        adapter.UpdateCommand = new PgSqlCommand("edit_group", connection) { CommandType = CommandType.StoredProcedure };
                        adapter.UpdateCommand.Parameters.Add("p_group_id", PgSqlType.Int).SourceColumn = "group_id";
                        adapter.UpdateCommand.Parameters.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        adapter.UpdateCommand.Parameters.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        adapter.UpdateCommand.Parameters.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        adapter.UpdateCommand.Parameters.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";

                        adapter.DeleteCommand = new PgSqlCommand("delete_group", connection) { CommandType = CommandType.StoredProcedure };
                        adapter.DeleteCommand.Parameters.Add("p_group_id", PgSqlType.Int).SourceColumn = "group_id";

                        // All three commands join the same transaction, so a failure anywhere in
                        // the group or zone pass undoes everything.
                        adapter.InsertCommand.Transaction = transaction;
                        adapter.UpdateCommand.Transaction = transaction;
                        adapter.DeleteCommand.Transaction = transaction;

                        // Three passes in a fixed order: inserts, then edits, then deletes.
                        // Deleting a group first moved its children to its parent in memory, which
                        // made them Modified. Those edits are sent before the delete_group call,
                        // so the database never holds children of a removed group.
                        adapter.Update(DataSet.GeofenceGroup.Select(null, null, DataViewRowState.Added));
                        adapter.Update(DataSet.GeofenceGroup.Select(null, null, DataViewRowState.ModifiedCurrent));
                        adapter.Update(DataSet.GeofenceGroup.Select(null, null, DataViewRowState.Deleted));
                    }

                    var zoneDataAdapter = new PgSqlDataAdapter
                    {
                        MissingSchemaAction = MissingSchemaAction.AddWithKey,
                        AcceptChangesDuringUpdate = false
                    };
                    using (var adapter = zoneDataAdapter)
                    {
                        // The id, draw geometry, area and perimeter are outputs of add_zone and
                        // are copied back into the row. Only the input parameters come from the
                        // user's edit.
                        adapter.InsertCommand = new PgSqlCommand("add_zone", connection) { CommandType = CommandType.StoredProcedure };
                        adapter.InsertCommand.Parameters.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        adapter.InsertCommand.Parameters.Add("p_zone_name", PgSqlType.Text).SourceColumn = "zone_name";
                        adapter.InsertCommand.Parameters.Add("p_zone_description", PgSqlType.Text).SourceColumn = "zone_description";
                        adapter.InsertCommand.Parameters.Add("p_zone_properties", PgSqlType.Text).SourceColumn = "zone_properties";
                        adapter.InsertCommand.Parameters.Add("p_zone_color", PgSqlType.Int).SourceColumn = "zone_color";
                        adapter.InsertCommand.Parameters.Add("p_zone_type", PgSqlType.Text).SourceColumn = "zone_type";
                        adapter.InsertCommand.Parameters.Add("p_zone_geometry", PgSqlType.ByteA).SourceColumn = "zone_geometry";
                        adapter.InsertCommand.Parameters.Add("p_zone_wide", PgSqlType.Int).SourceColumn = "zone_wide";
                        adapter.InsertCommand.Parameters.Add("zone_id", PgSqlType.BigInt).SourceColumn = "zone_id";
                        adapter.InsertCommand.Parameters["zone_id"].Direction = ParameterDirection.Output;
                        adapter.InsertCommand.Parameters.Add("zone_draw_geometry", PgSqlType.ByteA).SourceColumn = "zone_draw_geometry";
                        adapter.InsertCommand.Parameters["zone_draw_geometry"].Direction = ParameterDirection.Output;
                        adapter.InsertCommand.Parameters.Add("zone_area", PgSqlType.Double).SourceColumn = "zone_area";
                        adapter.InsertCommand.Parameters["zone_area"].Direction = ParameterDirection.Output;
                        adapter.InsertCommand.Parameters.Add("zone_perimeter", PgSqlType.Double).SourceColumn = "zone_perimeter";
                        adapter.InsertCommand.Parameters["zone_perimeter"].Direction = ParameterDirection.Output;
                        adapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;

                        adapter.UpdateCommand = new PgSqlCommand("edit_zone", connection) { CommandType = CommandType.StoredProcedure };
                        adapter.UpdateCommand.Parameters.Add("p_zone_id", PgSqlType.BigInt).SourceColumn = "zone_id";
                        adapter.UpdateCommand.Parameters.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        adapter.UpdateCommand.Parameters.Add("p_zone_name", PgSqlType.Text).SourceColumn = "zone_name";
                        adapter.UpdateCommand.Parameters.Add("p_zone_description", PgSqlType.Text).SourceColumn = "zone_description";
                        adapter.UpdateCommand.Parameters.Add("p_zone_properties", PgSqlType.Text).SourceColumn = "zone_properties";
                        adapter.UpdateCommand.Parameters.Add("p_zone_color", PgSqlType.Int).SourceColumn = "zone_color";
                        adapter.UpdateCommand.Parameters.Add("p_zone_type", PgSqlType.Text).SourceColumn = "zone_type";
                        adapter.UpdateCommand.Parameters.Add("p_zone_geometry", PgSqlType.ByteA).SourceColumn = "zone_geometry";
                        adapter.UpdateCommand.Parameters.Add("p_zone_wide", PgSqlType.Int).SourceColumn = "zone_wide";
                        // An edit also returns a recomputed draw geometry, area and perimeter, so
                        // these stay in step with the new zone_geometry.
                        adapter.UpdateCommand.Parameters.Add("zone_draw_geometry", PgSqlType.ByteA).SourceColumn = "zone_draw_geometry";
                        adapter.UpdateCommand.Parameters["zone_draw_geometry"].Direction = ParameterDirection.Output;
                        adapter.UpdateCommand.Parameters.Add("zone_area", PgSqlType.Double).SourceColumn = "zone_area";
                        adapter.UpdateCommand.Parameters["zone_area"].Direction = ParameterDirection.Output;
                        adapter.UpdateCommand.Parameters.Add("zone_perimeter", PgSqlType.Double).SourceColumn = "zone_perimeter";
                        adapter.UpdateCommand.Parameters["zone_perimeter"].Direction = ParameterDirection.Output;
                        adapter.UpdateCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;

                        adapter.DeleteCommand = new PgSqlCommand("delete_zone", connection) { CommandType = CommandType.StoredProcedure };
                        adapter.DeleteCommand.Parameters.Add("p_zone_id", PgSqlType.BigInt).SourceColumn = "zone_id";

                        adapter.InsertCommand.Transaction = transaction;
                        adapter.UpdateCommand.Transaction = transaction;
                        adapter.DeleteCommand.Transaction = transaction;

                        // Zones go in one call over the whole table. They come after groups, so
                        // their parent_id already holds any new group id.
                        adapter.Update(DataSet.Zone);
                    }
                    // The commit comes before AcceptChanges. If the commit throws, rows still
                    // carry their pending states and the catch discards them.
                    transaction.Commit();
                    DataSet.AcceptChanges();
                }
                catch (Exception ex)
                {
                    try
                    {
                        // A failed rollback is only logged, so the original error is still
                        // reported below.
                        transaction?.Rollback();
                    }
                    catch (Exception txex)
                    {
                        _logger.Warn(txex, "Откат транзакции при попытке сохранения геозон.");
                    }

                    // Discards all unsaved edits in both tables, including values written back
                    // from output parameters during the failed save. The dataset returns to its
                    // last accepted state.
                    DataSet.RejectChanges();
                    OnRollback(EventArgs.Empty);

                    _logger.Warn(ex, "Сохранение геозон.");
                    // The exception is not rethrown. Callers learn of the failure only through the
                    // Rollback event and this message box.
                    MessageBox.Show(ex.Message ?? "", "Сохранение геозон", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }

        public bool HasChanges()
        {
            // True if either table has any added, modified or deleted row.
            return DataSet.HasChanges();
        }

        public void RejectChanges()
        {
            DataSet.RejectChanges();
        }

        private void GeofenceGroup_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            // RowDeleting fires before the row is marked deleted, so its group_id and parent_id
            // can still be read here.
            var groupRow = (GeofenceDataSet.GeofenceGroupRow) e.Row;

            // Rows already deleted are skipped, since reading their fields would throw. ToList
            // takes a snapshot before any field is changed. Example: deleting group 5 whose parent
            // is 2 moves groups and zones with parent_id 5 to parent_id 2. If group 5 had no
            // parent, they get a null parent_id. Only direct children move; deeper rows keep their
            // own parent.
            DataSet.GeofenceGroup.Where(row => row.RowState != DataRowState.Deleted).
                Where(
                    row =>
                        row.Field<int?>(DataSet.GeofenceGroup.parent_idColumn) == groupRow.group_id).ToList().
                ForEach(row => row.SetField(DataSet.GeofenceGroup.parent_idColumn, groupRow.Field<int?>(DataSet.GeofenceGroup.parent_idColumn)));


            // For zones, the new parent is still read through the group table's parent_id column,
            // because groupRow is a group row.
            DataSet.Zone.Where(row => row.RowState != DataRowState.Deleted).
               Where(
                   row =>
                       row.Field<int?>(DataSet.Zone.parent_idColumn) == groupRow.group_id).ToList().
               ForEach(row => row.SetField(DataSet.Zone.parent_idColumn, groupRow.Field<int?>(DataSet.GeofenceGroup.parent_idColumn)));
        }

        private void GeofenceGroupDataAdapter_RowUpdated(object sender, PgSqlRowUpdatedEventArgs e)
        {
            // Only an insert can change a group's id, so edits and deletes need no rewriting.
            if (e.StatementType != StatementType.Insert) return;
            var row = (GeofenceDataSet.GeofenceGroupRow)e.Row;
            // Children whose parent_id equals the row's original group_id are repointed to the
            // current group_id, which the output parameter has just set. Example: children with
            // parent_id 7 get the returned id, say 42.
            var groupIdOriginal = (int)row[DataSet.GeofenceGroup.group_idColumn, DataRowVersion.Original];
            var groupIdCurrent = (int)row[DataSet.GeofenceGroup.group_idColumn, DataRowVersion.Current];

            // Added child groups later in the same insert batch are sent with the rewritten
            // parent_id, as the adapter reads parameter values from the row when it runs each
            // command. This holds only if the parent comes before the child in the table's row
            // order.
            DataSet.GeofenceGroup.Where(item => item.RowState != DataRowState.Deleted).
            Where(
                item =>
                    item.Field<int?>(DataSet.GeofenceGroup.parent_idColumn) == groupIdOriginal).ToList().
            ForEach(item => item.parent_id = groupIdCurrent);

            // Zones are rewritten the same way. They are sent after all groups, so they reach the
            // database with the new id.
            DataSet.Zone.Where(item => item.RowState != DataRowState.Deleted).
            Where(
                item =>
                    item.Field<int?>(DataSet.Zone.parent_idColumn) == groupIdOriginal).ToList().
            ForEach(item => item.parent_id = groupIdCurrent);
        }
    }
}
