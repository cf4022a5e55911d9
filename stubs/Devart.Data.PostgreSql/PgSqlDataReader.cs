// Stand-in for Devart's Devart.Data.PostgreSql library (dotConnect for PostgreSQL; not served by any registry): data reader and data adapter, handing on to Npgsql.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Devart.Common;
using Npgsql;
using StatementType = System.Data.StatementType;

namespace Devart.Data.PostgreSql
{
    /// <summary>Reads as Npgsql does; PostGIS geometry/geography columns come back as EWKB byte[] (see PgSqlConnection).</summary>
    public class PgSqlDataReader : DbDataReader
    {
        private readonly NpgsqlDataReader _r;
        internal PgSqlDataReader(NpgsqlDataReader r) { _r = r; }

        public override object GetValue(int i) => _r.GetValue(i);
        public override int GetValues(object[] values) => _r.GetValues(values);
        public override object this[int i] => GetValue(i);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public bool IsDBNull(string name) => IsDBNull(GetOrdinal(name));
        public override Type GetFieldType(int i) => _r.GetFieldType(i);

        public override bool Read() => PgSqlException.Run(_r.Read);
        public override bool NextResult() => PgSqlException.Run(_r.NextResult);
        public override void Close() => _r.Close();
        protected override void Dispose(bool disposing) { if (disposing) _r.Dispose(); base.Dispose(disposing); }

        public override int Depth => _r.Depth;
        public override int FieldCount => _r.FieldCount;
        public override bool HasRows => _r.HasRows;
        public override bool IsClosed => _r.IsClosed;
        public override int RecordsAffected => _r.RecordsAffected;
        public override bool GetBoolean(int i) => _r.GetBoolean(i);
        public override byte GetByte(int i) => _r.GetByte(i);
        public override long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length) => _r.GetBytes(i, offset, buffer, bufferOffset, length);
        public override char GetChar(int i) => _r.GetChar(i);
        public override long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length) => _r.GetChars(i, offset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int i) => _r.GetDataTypeName(i);
        public override DateTime GetDateTime(int i) => _r.GetDateTime(i);
        public override decimal GetDecimal(int i) => _r.GetDecimal(i);
        public override double GetDouble(int i) => _r.GetDouble(i);
        public override float GetFloat(int i) => _r.GetFloat(i);
        public override Guid GetGuid(int i) => _r.GetGuid(i);
        public override short GetInt16(int i) => _r.GetInt16(i);
        public override int GetInt32(int i) => _r.GetInt32(i);
        public override long GetInt64(int i) => _r.GetInt64(i);
        public override string GetName(int i) => _r.GetName(i);
        public override int GetOrdinal(string name) => _r.GetOrdinal(name);
        public override string GetString(int i) => _r.GetString(i);
        public override bool IsDBNull(int i) => _r.IsDBNull(i);
        public override DataTable GetSchemaTable() => _r.GetSchemaTable();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }

    /// <summary>
    /// A bare DataTable in this stub. It has none of the connection, select command and open/fetch
    /// members that Devart's PgSqlDataTable carries.
    /// </summary>
    public class PgSqlDataTable : DbDataTable { }

    public delegate void PgSqlRowUpdatedEventHandler(object sender, PgSqlRowUpdatedEventArgs e);

    public class PgSqlRowUpdatedEventArgs : RowUpdatedEventArgs
    {
        public PgSqlRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping) { }
    }

    public class PgSqlDataAdapter : DbDataAdapter
    {
        public PgSqlDataAdapter() { }
        public PgSqlDataAdapter(PgSqlCommand selectCommand) { SelectCommand = selectCommand; }

        public new PgSqlCommand SelectCommand { get => (PgSqlCommand)base.SelectCommand; set => base.SelectCommand = value; }
        public new PgSqlCommand InsertCommand { get => (PgSqlCommand)base.InsertCommand; set => base.InsertCommand = value; }
        public new PgSqlCommand UpdateCommand { get => (PgSqlCommand)base.UpdateCommand; set => base.UpdateCommand = value; }
        public new PgSqlCommand DeleteCommand { get => (PgSqlCommand)base.DeleteCommand; set => base.DeleteCommand = value; }

        /// <summary>
        /// Only RowUpdated is exposed. Devart's PgSqlDataAdapter also raises a RowUpdating event
        /// before each row is sent, and this stub has no such event.
        /// </summary>
        public event PgSqlRowUpdatedEventHandler RowUpdated;

        protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) =>
            new PgSqlRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
        protected override void OnRowUpdated(RowUpdatedEventArgs value) => RowUpdated?.Invoke(this, (PgSqlRowUpdatedEventArgs)value);
    }
}
