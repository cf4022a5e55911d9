/*
 * Holds drivers and driver groups in one in-memory typed DataSet, fills it from PostgreSQL stored
 * procedures and writes all pending edits back in a single ReadCommitted transaction. Saving sends
 * group inserts, then group updates, then group deletes, and only then every driver change, so
 * drivers can refer to groups written earlier in the same transaction. Two event handlers keep
 * parent links consistent: one moves children up a level when a group row is deleted, the other
 * rewrites children after a group insert returns its id. On any failure the transaction is rolled
 * back, local edits are rejected, Rollback is raised and the user is shown a message.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Devart.Data.PostgreSql;
using NLog;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Database
{
    /// <summary>
    /// Both repositories are built over the same DataSet, so edits made through either one are what
    /// SaveDrivers sends and what a failed save discards.
    /// </summary>
    public class DriverUnitOfWork : IDriverUnitOfWork
    {
        private readonly IConnectionStringProvider _connectionStringProvider;
        /// <summary>
        /// The provider is read on every use, so a changed connection string takes effect on the
        /// next load or save.
        /// </summary>
        private string ConnectionString => _connectionStringProvider.ConnectionString;

        public IDriverRepository DriverRepository { get; }
        public IDriverGroupRepository DriverGroupRepository { get; }
        public event EventHandler Rollback;

        /// <summary>
        /// Subscribers receive a null sender.
        /// </summary>
        void OnRollback(EventArgs e)
        {
            Rollback?.Invoke(null, e);
        }
        readonly Logger _logger = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// The single shared store for all driver and group rows; its row states and row versions
        /// decide what SaveDrivers writes.
        /// </summary>
        private DriverDataSet DataSet { get; } = new DriverDataSet();

        public DriverUnitOfWork(IConnectionStringProvider connectionStringProvider, IDriverDataRepository dataRepository)
        {
            _connectionStringProvider = connectionStringProvider;
            // Hooked at the table itself, so a group deletion through any caller reparents that
            // group's children first.
            DataSet.DriverGroup.RowDeleting += DriverGroup_RowDeleting;
            DriverRepository = new DriverRepository(DataSet, dataRepository, _connectionStringProvider);
            DriverGroupRepository = new DriverGroupRepository(DataSet);
        }

        /// <summary>
        /// The connection is never opened here, so each Fill opens and closes it itself. Rows are
        /// filled into the existing tables, which are not cleared first.
        /// </summary>
        public void LoadDrivers()
        {
            DataSet.BeginInit();
            using (var connection = new PgSqlConnection(ConnectionString))
            {
                using (
                    var command = new PgSqlCommand("get_drivers", connection)
                    { CommandType = CommandType.StoredProcedure })
                using (var adapter = new PgSqlDataAdapter(command))
                    adapter.Fill(DataSet.Driver);
                using (
                    var command = new PgSqlCommand("get_driver_groups", connection)
                    { CommandType = CommandType.StoredProcedure })
                using (var adapter = new PgSqlDataAdapter(command))
                    adapter.Fill(DataSet.DriverGroup);
            }
            DataSet.EndInit();
        }

        public void SaveDrivers()
        {
            // Declared outside the try so the catch can roll back; it stays null if Open or
            // BeginTransaction throws.
            PgSqlTransaction transaction = null;
            using (var connection = new PgSqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                    // With AcceptChangesDuringUpdate false, rows keep their Added, Modified or
                    // Deleted state after each Update call. The later state-filtered selects still
                    // find them, the RowUpdated handler can read both row versions, and a failure
                    // can still reject every edit.
                    using (var driverGroupDataAdapter = new PgSqlDataAdapter
                    {
                        MissingSchemaAction = MissingSchemaAction.AddWithKey,
                        AcceptChangesDuringUpdate = false
                    })
                    {
                        // Runs after each group row is sent; only inserts are handled there.
                        driverGroupDataAdapter.RowUpdated += DriverGroupDataAdapter_RowUpdated;

                        driverGroupDataAdapter.InsertCommand = new PgSqlCommand("add_driver_group", connection)
                        { CommandType = CommandType.StoredProcedure };

                        // The group_id output value returned by add_driver_group is written back
                        // into the inserted row's group_id column.
                        driverGroupDataAdapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;
                        PgSqlParameterCollection insertParameterCollection = driverGroupDataAdapter.InsertCommand.Parameters;
                        insertParameterCollection.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        insertParameterCollection.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        insertParameterCollection.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        insertParameterCollection.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";
                        insertParameterCollection.Add("group_id", PgSqlType.Int).SourceColumn = "group_id";
                        insertParameterCollection["group_id"].Direction = ParameterDirection.Output;

                        driverGroupDataAdapter.UpdateCommand = new PgSqlCommand("edit_group", connection)
                        { CommandType = CommandType.StoredProcedure };
                        PgSqlParameterCollection updateParameterCollection = driverGroupDataAdapter.UpdateCommand.Parameters;
                        updateParameterCollection.Add("p_group_id", PgSqlType.Int).SourceColumn = "group_id";
                        updateParameterCollection.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        updateParameterCollection.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        updateParameterCollection.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        updateParameterCollection.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";

                        driverGroupDataAdapter.DeleteCommand = new PgSqlCommand("delete_group", connection)
                        { CommandType = CommandType.StoredProcedure };
                        driverGroupDataAdapter.DeleteCommand.Parameters.Add("p_group_id", PgSqlType.Int).SourceColumn = "group_id";

                        // All three commands share the one transaction, so the groups and drivers
                        // are committed or rolled back together.
                        driverGroupDataAdapter.InsertCommand.Transaction = transaction;
                        driverGroupDataAdapter.UpdateCommand.Transaction = transaction;
                        driverGroupDataAdapter.DeleteCommand.Transaction = transaction;

                        // Inserts go first so that new parent groups exist and their ids are
                        // updated on child rows before any update refers to them.
                        driverGroupDataAdapter.Update(DataSet.DriverGroup.Select(null, null, DataViewRowState.Added));
                        // Children whose parent_id was changed by DriverGroup_RowDeleting are
                        // Modified, so they are saved here, before their old parent is deleted in
                        // the next step.
                        driverGroupDataAdapter.Update(DataSet.DriverGroup.Select(null, null, DataViewRowState.ModifiedCurrent));
                        driverGroupDataAdapter.Update(DataSet.DriverGroup.Select(null, null, DataViewRowState.Deleted));
                    }

                    // Drivers are saved after all group changes, so a driver's parent_id already
                    // holds ids that the insert handler has rewritten.
                    using (var driverDataAdapter = new PgSqlDataAdapter
                    {
                        MissingSchemaAction = MissingSchemaAction.AddWithKey,
                        AcceptChangesDuringUpdate = false
                    })
                    {
                        driverDataAdapter.InsertCommand = new PgSqlCommand("add_driver", connection)
                        { CommandType = CommandType.StoredProcedure };
                        PgSqlParameterCollection insertParameterCollection = driverDataAdapter.InsertCommand.Parameters;
                        insertParameterCollection.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        insertParameterCollection.Add("p_driver_surname", PgSqlType.Text).SourceColumn = "driver_surname";
                        insertParameterCollection.Add("p_driver_firstname", PgSqlType.Text).SourceColumn = "driver_firstname";
                        insertParameterCollection.Add("p_driver_patronymic", PgSqlType.Text).SourceColumn = "driver_patronymic";
                        insertParameterCollection.Add("p_driver_phone", PgSqlType.Text).SourceColumn = "driver_phone";
                        insertParameterCollection.Add("p_driver_code", PgSqlType.Text).SourceColumn = "driver_code";
                        insertParameterCollection.Add("p_driver_description", PgSqlType.Text).SourceColumn = "driver_description";
                        insertParameterCollection.Add("p_driver_properties", PgSqlType.Text).SourceColumn = "driver_properties";
                        insertParameterCollection.Add("driver_id", PgSqlType.BigInt).SourceColumn = "driver_id";
                        insertParameterCollection["driver_id"].Direction = ParameterDirection.Output;
                        // The driver_id output value returned by add_driver is written back into
                        // the inserted driver row.
                        driverDataAdapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;

                        driverDataAdapter.UpdateCommand = new PgSqlCommand("edit_driver", connection)
                        { CommandType = CommandType.StoredProcedure };
                        PgSqlParameterCollection updateParameterCollection = driverDataAdapter.UpdateCommand.Parameters;
                        updateParameterCollection.Add("p_driver_id", PgSqlType.BigInt).SourceColumn = "driver_id";
                        updateParameterCollection.Add("p_parent_id", PgSqlType.Int).SourceColumn = "parent_id";
                        updateParameterCollection.Add("p_driver_surname", PgSqlType.Text).SourceColumn = "driver_surname";
                        updateParameterCollection.Add("p_driver_firstname", PgSqlType.Text).SourceColumn = "driver_firstname";
                        updateParameterCollection.Add("p_driver_patronymic", PgSqlType.Text).SourceColumn = "driver_patronymic";
                        updateParameterCollection.Add("p_driver_phone", PgSqlType.Text).SourceColumn = "driver_phone";
                        updateParameterCollection.Add("p_driver_code", PgSqlType.Text).SourceColumn = "driver_code";
                        updateParameterCollection.Add("p_driver_description", PgSqlType.Text).SourceColumn = "driver_description";
                        updateParameterCollection.Add("p_driver_properties", PgSqlType.Text).SourceColumn = "driver_properties";

                        driverDataAdapter.DeleteCommand = new PgSqlCommand("delete_driver", connection)
                        { CommandType = CommandType.StoredProcedure };
                        driverDataAdapter.DeleteCommand.Parameters.Add("p_driver_id", PgSqlType.BigInt).SourceColumn = "driver_id";

                        driverDataAdapter.InsertCommand.Transaction = transaction;
                        driverDataAdapter.UpdateCommand.Transaction = transaction;
                        driverDataAdapter.DeleteCommand.Transaction = transaction;

                        // A single call sends inserted, modified and deleted driver rows alike.
                        driverDataAdapter.Update(DataSet.Driver);
                    }

                    // AcceptChanges runs only after a successful commit; if Commit throws, the
                    // catch rejects the edits instead.
                    transaction.Commit();
                    DataSet.AcceptChanges();
                }
                catch (Exception exception)
                {
                    // A failed rollback is only logged, so the user is still shown the original
                    // save error.
                    try
                    {
                        transaction?.Rollback();
                    }
                    catch (Exception e)
                    {
                        _logger.Warn(e, "Откат транзакции при попытке сохранения водителей.");
                    }
                    // Discards every pending edit, including newly added rows and ids already
                    // written back, so the DataSet returns to its last accepted state.
                    DataSet.RejectChanges();
                    OnRollback(EventArgs.Empty);

                    _logger.Warn(exception, "Сохранение водителей.");
                    // Matches the "(column)=(value)" part of a PostgreSQL unique-violation detail.
                    // For example, "Key (driver_code)=(A17) already exists." yields name
                    // "driver_code" and id "A17".
                    var regex = new Regex(@"\((?<name>.+)\)=\((?<id>.+)\)");
                    // A unique-index violation is shown as a warning that names the duplicate
                    // value; every other error shows its raw message.
                    if (exception is PgSqlException pgSqlException && pgSqlException.ProcedureName == "_bt_check_unique" &&
                        regex.IsMatch(pgSqlException.DetailMessage))
                    {
                        var id = regex.Match(pgSqlException.DetailMessage).Groups["id"].Value;
                        MessageBox.Show($"Водитель с таким уникальным кодом '{id}' уже создан в системе", "Сохранение водителей", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                        MessageBox.Show(exception.Message, "Сохранение водителей", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on success and on failure, so the connection is closed either way.
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }

        /// <summary>
        /// RowDeleting fires before the row is marked Deleted, so the group's group_id and
        /// parent_id can still be read. Child groups and drivers of the deleted group are moved to
        /// its parent. For example, deleting group 5 whose parent is 2 gives its subgroup and its
        /// drivers parent_id 2. A top-level group has a null parent, so its children get null.
        /// </summary>
        private void DriverGroup_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            var groupRow = (DriverDataSet.DriverGroupRow)e.Row;
            // Rows already deleted are skipped because their current values can no longer be read.
            DataSet.DriverGroup.Where(row => row.RowState != DataRowState.Deleted)
                .Where(row => row.Field<int?>(DataSet.DriverGroup.parent_idColumn) == groupRow.group_id)
                .ToList()
                .ForEach(row => row.SetField(DataSet.DriverGroup.parent_idColumn, groupRow.Field<int?>(DataSet.DriverGroup.parent_idColumn)));

            // The new parent value comes from the deleted group's parent_id column.
            DataSet.Driver.Where(row => row.RowState != DataRowState.Deleted)
                .Where(row => row.Field<int?>(DataSet.Driver.parent_idColumn) == groupRow.group_id)
                .ToList()
                .ForEach(row => row.SetField(DataSet.Driver.parent_idColumn, groupRow.Field<int?>(DataSet.DriverGroup.parent_idColumn)));
        }

        /// <summary>
        /// Updates and deletes carry no new id and are ignored.
        /// </summary>
        private void DriverGroupDataAdapter_RowUpdated(object sender, PgSqlRowUpdatedEventArgs e)
        {
            if (e.StatementType != StatementType.Insert)
                return;

            var driverGroupRow = (DriverDataSet.DriverGroupRow)e.Row;
            // Reads the row's Original and Current group_id; child rows that point at the Original
            // value are switched to the Current one.
            var groupIdOriginal = (int)driverGroupRow[DataSet.DriverGroup.group_idColumn, DataRowVersion.Original];
            var groupIdCurrent = (int)driverGroupRow[DataSet.DriverGroup.group_idColumn, DataRowVersion.Current];


            // Changing parent_id marks unchanged child groups as Modified, so the group update
            // pass that follows saves them.
            DataSet.DriverGroup.Where(row => row.RowState != DataRowState.Deleted)
                .Where(row => row.Field<int?>(DataSet.DriverGroup.parent_idColumn) == groupIdOriginal)
                .ToList()
                .ForEach(row =>
                {
                    row.parent_id = groupIdCurrent;
                });

            // Drivers are saved after this runs, so the id rewritten here is the one sent with
            // add_driver or edit_driver.
            DataSet.Driver.Where(row => row.RowState != DataRowState.Deleted)
                .Where(row => row.Field<int?>(DataSet.Driver.parent_idColumn) == groupIdOriginal)
                .ToList()
                .ForEach(row =>
                {
                    row.parent_id = groupIdCurrent;
                });

        }
    }
}
