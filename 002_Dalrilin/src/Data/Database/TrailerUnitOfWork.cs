/*
 * Loads trailers and trailer groups from PostgreSQL stored procedures into one TrailerDataSet,
 * which both repositories share, and writes pending changes back in one ReadCommitted transaction.
 * Groups are saved before trailers, because the group insert handler rewrites children's parent_id
 * to the id the database returned, and trailers carry that id into their own inserts. Deleting a
 * group in memory moves its child groups and trailers up to the group's parent. If any save step
 * fails, the transaction is rolled back, every unsaved in-memory edit is rejected, Rollback is
 * raised, and the user sees a message box.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Devart.Data.PostgreSql;
using NLog;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Data.Repository;

namespace Dalrilin.Data.Database
{
    /// <summary>
    /// Owns the dataset and its database round trips, while the repositories only work on the
    /// dataset's rows.
    /// </summary>
    public class TrailerUnitOfWork : ITrailerUnitOfWork
    {
        private readonly IConnectionStringProvider _connectionStringProvider;
        /// <summary>
        /// Logs failed saves and failed rollbacks under a fixed logger name.
        /// </summary>
        private readonly Logger _logger = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// Read from the provider on each access, so a changed connection string takes effect on
        /// the next load or save.
        /// </summary>
        private string ConnectionString => _connectionStringProvider.ConnectionString;

        /// <summary>
        /// The single in-memory copy that loads fill, repositories edit and saves read; it is
        /// created once and never replaced.
        /// </summary>
        private TrailerDataSet DataSet { get; } = new TrailerDataSet();

        public TrailerUnitOfWork(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;

            // The handler is subscribed before the repositories exist, so every group deletion
            // made through them reparents the children.
            DataSet.TrailerGroup.RowDeleting += TrailerGroup_RowDeleting;

            TrailerRepository = new TrailerRepository(DataSet);
            TrailerGroupRepository = new TrailerGroupRepository(DataSet);
        }


        /// <summary>
        /// The connection is never opened here, so each Fill opens and closes it itself, giving two
        /// separate round trips with no shared transaction.
        /// </summary>
        public void LoadTrailers()
        {
            // BeginInit and EndInit bracket both fills so the dataset is loaded as one
            // initialisation.
            DataSet.BeginInit();
            using (var connection = new PgSqlConnection(ConnectionString))
            {
                using (var command = new PgSqlCommand("get_trailers", connection)
                {
                    CommandType = CommandType.StoredProcedure
                })
                using (var adapter = new PgSqlDataAdapter(command))
                {
                    adapter.Fill(DataSet.Trailer);
                }

                using (var command = new PgSqlCommand("get_trailer_groups", connection)
                {
                    CommandType = CommandType.StoredProcedure
                })
                using (var adapter = new PgSqlDataAdapter(command))
                {
                    adapter.Fill(DataSet.TrailerGroup);
                }
            }
            DataSet.EndInit();
        }


        /// <summary>
        /// Raised after a failed save has rejected changes, so that views can reload from the
        /// reverted rows; the sender is always null.
        /// </summary>
        public event EventHandler Rollback;


        private void OnRollback(EventArgs e)
        {
            Rollback?.Invoke(null, e);
        }


        public ITrailerRepository TrailerRepository { get; }

        public ITrailerGroupRepository TrailerGroupRepository { get; }


        /// <summary>
        /// Failures are not thrown to the caller; they are handled inside by rollback,
        /// RejectChanges, the Rollback event, a log entry and a message box.
        /// </summary>
        public void SaveTrailers()
        {
            // Stays null if opening the connection or beginning the transaction fails, and the
            // catch block's null check relies on that.
            PgSqlTransaction trans = null;
            using (var connection = new PgSqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    trans = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                    // AcceptChangesDuringUpdate is false so rows keep their pending state until
                    // the transaction commits; after a failure, RejectChanges can then still
                    // restore them.
                    using (var adapter = new PgSqlDataAdapter
                                         {
                                             MissingSchemaAction = MissingSchemaAction.AddWithKey,
                                             AcceptChangesDuringUpdate = false
                                         })
                    {
                        // Only the group adapter listens, because only new groups have ids that
                        // other rows point to through parent_id.
                        adapter.RowUpdated += TrailerGroupDataAdapter_RowUpdated;

                        // add 
                        adapter.InsertCommand = new PgSqlCommand("add_trailer_group", connection) { CommandType = CommandType.StoredProcedure };
                        // After each insert, the group_id output parameter is written into the
                        // row's group_id column.
                        adapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;
                        PgSqlParameterCollection p = adapter.InsertCommand.Parameters;
                        p.Add("p_parent_id", PgSqlType.Integer).SourceColumn = "parent_id";
                        p.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        p.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        p.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";
                        p.Add("group_id", PgSqlType.Integer).SourceColumn = "group_id";
                        p["group_id"].Direction = ParameterDirection.Output;

                        // edit
                        adapter.UpdateCommand = new PgSqlCommand("edit_group", connection) { CommandType = CommandType.StoredProcedure };
                        PgSqlParameterCollection p2 = adapter.UpdateCommand.Parameters;
                        p2.Add("p_group_id", PgSqlType.Integer).SourceColumn = "group_id";
                        p2.Add("p_parent_id", PgSqlType.Integer).SourceColumn = "parent_id";
                        p2.Add("p_group_name", PgSqlType.Text).SourceColumn = "group_name";
                        p2.Add("p_group_description", PgSqlType.Text).SourceColumn = "group_description";
                        p2.Add("p_group_properties", PgSqlType.Text).SourceColumn = "group_properties";

                        // delete
                        adapter.DeleteCommand = new PgSqlCommand("delete_group", connection) { CommandType = CommandType.StoredProcedure };
                        adapter.DeleteCommand.Parameters.Add("p_group_id", PgSqlType.Integer).SourceColumn = "group_id";

                        // Выполняем транзакцию под адаптерами
                        adapter.InsertCommand.Transaction = trans;
                        adapter.UpdateCommand.Transaction = trans;
                        adapter.DeleteCommand.Transaction = trans;

                        // Three passes run in a fixed order: adds first, so new groups get
                        // database ids and their handler can rewrite parent_id in other rows. Each
                        // Select runs only when its own statement is reached. Rows whose parent_id
                        // was rewritten during the adds are therefore already Modified and are
                        // caught by the second pass. Deletes run last, after the reparented
                        // children have been saved.
                        adapter.Update(DataSet.TrailerGroup.Select(null, null, DataViewRowState.Added));
                        adapter.Update(DataSet.TrailerGroup.Select(null, null, DataViewRowState.ModifiedCurrent));
                        adapter.Update(DataSet.TrailerGroup.Select(null, null, DataViewRowState.Deleted));
                    }

                    using (var adapter = new PgSqlDataAdapter
                                         {
                                             MissingSchemaAction = MissingSchemaAction.AddWithKey,
                                             AcceptChangesDuringUpdate = false
                                         })
                    {
                        // add
                        adapter.InsertCommand = new PgSqlCommand("add_trailer", connection) { CommandType = CommandType.StoredProcedure };
                        PgSqlParameterCollection p = adapter.InsertCommand.Parameters;
                        p.Add("p_parent_id", PgSqlType.Integer).SourceColumn = "parent_id";
                        p.Add("p_trailer_name", PgSqlType.Text).SourceColumn = "trailer_name";
                        p.Add("p_trailer_code", PgSqlType.Text).SourceColumn = "trailer_code";
                        p.Add("p_trailer_description", PgSqlType.Text).SourceColumn = "trailer_description";
                        p.Add("p_trailer_properties", PgSqlType.Text).SourceColumn = "trailer_properties";
                        p.Add("trailer_id", PgSqlType.BigInt).SourceColumn = "trailer_id";
                        p["trailer_id"].Direction = ParameterDirection.Output;
                        adapter.InsertCommand.UpdatedRowSource = UpdateRowSource.OutputParameters;

                        // edit
                        adapter.UpdateCommand = new PgSqlCommand("edit_trailer", connection) { CommandType = CommandType.StoredProcedure };
                        PgSqlParameterCollection p2 = adapter.UpdateCommand.Parameters;
                        p2.Add("p_trailer_id", PgSqlType.BigInt).SourceColumn = "trailer_id";
                        p2.Add("p_parent_id", PgSqlType.Integer).SourceColumn = "parent_id";
                        p2.Add("p_trailer_name", PgSqlType.Text).SourceColumn = "trailer_name";
                        p2.Add("p_trailer_code", PgSqlType.Text).SourceColumn = "trailer_code";
                        p2.Add("p_trailer_description", PgSqlType.Text).SourceColumn = "trailer_description";
                        p2.Add("p_trailer_properties", PgSqlType.Text).SourceColumn = "trailer_properties";

                        // delete
                        adapter.DeleteCommand = new PgSqlCommand("delete_trailer", connection) { CommandType = CommandType.StoredProcedure };
                        adapter.DeleteCommand.Parameters.Add("p_trailer_id", PgSqlType.BigInt).SourceColumn = "trailer_id";

                        // Выполняем транзакцию под адаптерами
                        adapter.InsertCommand.Transaction = trans;
                        adapter.UpdateCommand.Transaction = trans;
                        adapter.DeleteCommand.Transaction = trans;

                        // Unlike the group adapter, this one takes the whole table in one call,
                        // and it has no RowUpdated handler, so a new trailer_id affects nothing
                        // else.
                        adapter.Update(DataSet.Trailer);
                    }

                    // AcceptChanges comes only after a successful commit; it removes deleted rows
                    // and turns the saved edits into the new original values.
                    trans.Commit();
                    DataSet.AcceptChanges();
                }
                catch (Exception ex)
                {
                    // A rollback error is only logged, so the cleanup that follows still runs.
                    try
                    {
                        trans?.Rollback();
                    }
                    catch (Exception exx)
                    {
                        _logger.Warn(exx, "Откат транзакции при попытке сохранения прицепов.");
                    }

                    // Rejects every pending change in both tables, including unsaved edits that
                    // were never sent and values written back during the failed attempt.
                    DataSet.RejectChanges();

                    OnRollback(EventArgs.Empty);

                    _logger.Warn(ex, "Сохранение прицепов.");

                    // Captures the column list and the key value from a duplicate-key detail
                    // message, for example "(trailer_code)=(T-01)" gives name "trailer_code" and
                    // id "T-01".
                    Regex regex = new Regex(@"\((?<name>.+)\)=\((?<id>.+)\)");

                    // This branch applies only when the server error comes from the unique index
                    // check and its detail matches the pattern; every other exception shows its
                    // plain message.
                    if (ex is PgSqlException exception && exception.ProcedureName == "_bt_check_unique" && regex.IsMatch(exception.DetailMessage))
                    {
                        // Only the id group is used, so the message names the duplicate value but
                        // not the column.
                        var id = regex.Match(exception.DetailMessage).Groups["id"].Value;        
                        MessageBox.Show($"Прицеп с таким уникальным кодом '{id}' уже создан в системе", "Сохранение прицепов", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(ex.Message ?? "", "Сохранение прицепов", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    // Closes the connection on every path; the enclosing using also disposes it.
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
        }


        /// <summary>
        /// Runs before the row is marked deleted, so its group_id and parent_id can still be read.
        /// Each live child group and trailer pointing at it gets the deleted group's parent_id. For
        /// example, deleting group 5 whose parent is 2 moves group 7 and trailer 40 (both under 5)
        /// to 2; if 5 had no parent, they get null.
        /// </summary>
        private void TrailerGroup_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            TrailerDataSet.TrailerGroupRow groupRow = (TrailerDataSet.TrailerGroupRow)e.Row;
            DataSet.TrailerGroup.Where(row => row.RowState != DataRowState.Deleted)
                   .Where(row => row.Field<int?>(DataSet.TrailerGroup.parent_idColumn) == groupRow.group_id)
                   .ToList()
                   .ForEach(row => row.SetField(DataSet.TrailerGroup.parent_idColumn, groupRow.Field<int?>(DataSet.TrailerGroup.parent_idColumn)));

            DataSet.Trailer.Where(row => row.RowState != DataRowState.Deleted)
                   .Where(row => row.Field<int?>(DataSet.Trailer.parent_idColumn) == groupRow.group_id)
                   .ToList()
                   .ForEach(row => row.SetField(DataSet.Trailer.parent_idColumn, groupRow.Field<int?>(DataSet.TrailerGroup.parent_idColumn)));
        }


        /// <summary>
        /// Handles only inserts. It reads group_id under the Original and Current versions, and
        /// repoints every non-deleted group and trailer whose parent_id equals the Original value
        /// to the Current value. Current holds the id the add_trailer_group output parameter
        /// returned.
        /// </summary>
        private void TrailerGroupDataAdapter_RowUpdated(object sender, PgSqlRowUpdatedEventArgs e)
        {
            if (e.StatementType != StatementType.Insert)
                return;

            TrailerDataSet.TrailerGroupRow row = (TrailerDataSet.TrailerGroupRow) e.Row;
            int groupIdOriginal = (int) row[DataSet.TrailerGroup.group_idColumn, DataRowVersion.Original];
            int groupIdCurrent = (int) row[DataSet.TrailerGroup.group_idColumn, DataRowVersion.Current];

            DataSet.TrailerGroup.Where(r => r.RowState != DataRowState.Deleted)
                   .Where(r => r.Field<int?>(DataSet.TrailerGroup.parent_idColumn) == groupIdOriginal)
                   .ToList()
                   .ForEach(r =>
                            {
                                // Setting the typed property marks an unchanged row Modified,
                                // which puts it into the group adapter's ModifiedCurrent pass or
                                // the later trailer save.
                                r.parent_id = groupIdCurrent;
                            });

            DataSet.Trailer.Where(r => r.RowState != DataRowState.Deleted)
                   .Where(r => r.Field<int?>(DataSet.Trailer.parent_idColumn) == groupIdOriginal)
                   .ToList()
                   .ForEach(r =>
                            {
                                r.parent_id = groupIdCurrent;
                            });
        }

    }
}
