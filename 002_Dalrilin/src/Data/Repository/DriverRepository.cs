/*
 * Keeps drivers as rows in an in-memory typed DataSet table and maps them to and from Driver
 * objects. Equipment-to-driver assignment is handled against the database instead: it is read
 * through the separate data repository and written through a stored procedure. Add, Edit and
 * Delete only change rows in the shared DriverDataSet, and no method in this class saves them.
 * GetAll and GetById read the same table, so they see unsaved edits at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Data.Database;
using Devart.Data.PostgreSql;
using System.Data;

namespace Dalrilin.Data.Repository
{
	public class DriverRepository : IDriverRepository
	{
		public event EventHandler Changed;
		/// <summary>
		/// Add, Edit, Delete and Link never raise Changed themselves, so subscribers hear of a
		/// change only when PerformChanged is called.
		/// </summary>
		public void PerformChanged() => Changed?.Invoke(this, EventArgs.Empty);

		private readonly IConnectionStringProvider _connectionStringProvider;
		private readonly DriverDataSet _dataSet;
		private readonly IDriverDataRepository _dataRepository;

		public DriverRepository(
			DriverDataSet dataSet,
			IDriverDataRepository dataRepository,
			IConnectionStringProvider connectionStringProvider)
		{
			_dataSet = dataSet;
			_dataRepository = dataRepository;
			_connectionStringProvider = connectionStringProvider;
		}

		public void Add(Driver driver)
		{
			// NewDriverRow creates a row with the table's schema that stays detached until
			// AddDriverRow. driver.Id is not copied, so the row keeps whatever key the table's
			// column gives it.
			var record = _dataSet.Driver.NewDriverRow();
			record.SetField(_dataSet.Driver.parent_idColumn, driver.ParentId);
			record.SetField(_dataSet.Driver.driver_surnameColumn, driver.Surname);
			record.SetField(_dataSet.Driver.driver_firstnameColumn, driver.FirstName);
			record.SetField(_dataSet.Driver.driver_patronymicColumn, driver.Patronymic);
			record.SetField(_dataSet.Driver.driver_phoneColumn, driver.Phone);
			record.SetField(_dataSet.Driver.driver_codeColumn, driver.Code);
			record.SetField(_dataSet.Driver.driver_descriptionColumn, driver.Description);
			_dataSet.Driver.AddDriverRow(record);
		}

		public void Edit(Driver driver)
		{
			// An id that is not in the table makes Edit a silent no-op.
			var record = _dataSet.Driver.FindBydriver_id(driver.Id);
			if (record == null)
			{
				return;
			}

			record.SetField(_dataSet.Driver.parent_idColumn, driver.ParentId);
			record.SetField(_dataSet.Driver.driver_surnameColumn, driver.Surname);
			record.SetField(_dataSet.Driver.driver_firstnameColumn, driver.FirstName);
			record.SetField(_dataSet.Driver.driver_patronymicColumn, driver.Patronymic);
			record.SetField(_dataSet.Driver.driver_phoneColumn, driver.Phone);
			record.SetField(_dataSet.Driver.driver_codeColumn, driver.Code);
			record.SetField(_dataSet.Driver.driver_descriptionColumn, driver.Description);
		}

		public void Delete(Driver driver)
		{
			var record = _dataSet.Driver.FindBydriver_id(driver.Id);
			// DataRow.Delete marks a loaded row as Deleted but removes a row that was added and
			// never accepted outright. Unknown ids are ignored.
			record?.Delete();
		}

		public IEnumerable<Driver> GetAll()
		{
			// Deleted rows must be skipped because reading their fields in CreateDriver throws.
			// The query is lazy, so each enumeration reflects the table at that moment, and
			// changing the table during enumeration can throw.
			return _dataSet.Driver
				.Where(r => r.RowState != DataRowState.Deleted)
				.Select(CreateDriver);
		}

		public Driver GetById(long? id)
		{
			// A null id returns null without touching the table.
			if (!id.HasValue)
			{
				return null;
			}

			var row = _dataSet.Driver.FindBydriver_id(id.Value);
			return row == null ? null : CreateDriver(row);
		}

		public Driver GetAssignedDriver(long equipmentId)
		{
			// If the database reports a driver id that is not loaded in the local table, GetById
			// still returns null.
			var id = _dataRepository.GetAssignedDriverId(equipmentId);
			return id.HasValue ? GetById(id.Value) : null;
		}

		public void Link(long equipmentId, long? driverId)
		{
			// Unlike the other writes, this goes straight to the database on its own connection
			// per call and leaves the DataSet untouched.
			using (var cnn = new PgSqlConnection(_connectionStringProvider.ConnectionString))
			{
				cnn.Open();
				using (var command = new PgSqlCommand("link_driver", cnn) { CommandType = CommandType.StoredProcedure })
				{
					command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = equipmentId;
					command.Parameters.Add("p_driver_id", PgSqlType.Int).Value = driverId;
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Field&lt;T&gt; turns DBNull into null, so an empty parent_id becomes a null ParentId and
		/// empty text columns become null strings. The row must not be in the Deleted state.
		/// </summary>
		private Driver CreateDriver(DriverDataSet.DriverRow row)
		{
			return new Driver
			{
				Id = row.driver_id,
				ParentId = row.Field<int?>(_dataSet.Driver.parent_idColumn),
				Surname = row.Field<string>(_dataSet.Driver.driver_surnameColumn),
				FirstName = row.Field<string>(_dataSet.Driver.driver_firstnameColumn),
				Patronymic = row.Field<string>(_dataSet.Driver.driver_patronymicColumn),
				Phone = row.Field<string>(_dataSet.Driver.driver_phoneColumn),
				Code = row.Field<string>(_dataSet.Driver.driver_codeColumn),
				Description = row.Field<string>(_dataSet.Driver.driver_descriptionColumn),
			};
		}
	}
}
