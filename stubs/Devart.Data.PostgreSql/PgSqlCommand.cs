// Stand-in for Devart's Devart.Data.PostgreSql library (dotConnect for PostgreSQL; not served by any registry): command, parameters and types, handing on to Npgsql.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Devart.Common;
using Npgsql;
using NpgsqlTypes;

namespace Devart.Data.PostgreSql
{
    public enum PgSqlType
    {
        Array, BigInt, Boolean, ByteA, Char, Date, Double, Int, Interval, Numeric, RefCursor, SmallInt, Text, TimeStampTZ, Timestamp, Uuid,
        Int4 = Int, Integer = Int, Int8 = BigInt
    }

    public class PgSqlArray
    {
        internal readonly object[] Elements;
        internal readonly PgSqlType ElementType;
        /// <summary>
        /// Rank and dimensions are ignored here and only the flat element list is kept, while
        /// Devart's PgSqlArray records them so that it can hold multidimensional arrays.
        /// </summary>
        public PgSqlArray(object[] elements, PgSqlType elementType, int rank, params int[] dimensions) { Elements = elements; ElementType = elementType; }
    }

    public class PgSqlCommand : DbCommandBase, ICloneable
    {
        private PgSqlConnection _connection;
        private PgSqlParameterCollection _parameters = new PgSqlParameterCollection();

        public PgSqlCommand() { }
        public PgSqlCommand(string commandText, PgSqlConnection connection) { CommandText = commandText; _connection = connection; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        // None by default: a void function's result row must not be mapped into the adapter's row.
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;
        public override bool DesignTimeVisible { get; set; }
        /// <summary>Kept for 001's entity commands; Npgsql checks parameters itself.</summary>
        public bool ParameterCheck { get; set; }

        public new PgSqlParameterCollection Parameters => _parameters;
        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbConnection DbConnection { get => _connection; set => _connection = (PgSqlConnection)value; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameter CreateDbParameter() => new PgSqlParameter();

        /// <summary>
        /// Empty in this stub, so a running command is never stopped, whereas Devart's
        /// PgSqlCommand.Cancel asks the server to cancel it.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Empty in this stub, so no server-side prepared statement is made, unlike Devart's
        /// Prepare.
        /// </summary>
        public override void Prepare() { }

        public object Clone()
        {
            var c = (PgSqlCommand)MemberwiseClone();
            c._parameters = new PgSqlParameterCollection();
            foreach (PgSqlParameter p in _parameters) c._parameters.Add(p.Clone());
            return c;
        }

        private List<PgSqlParameter> Inputs =>
            _parameters.List.Where(p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput).ToList();

        // A stored procedure is a function called by bare name with its input parameters in the order added;
        // ':name' and positional '?' placeholders of text commands become Npgsql's '@pN'.
        private NpgsqlCommand Build()
        {
            var c = new NpgsqlCommand { Connection = _connection.Inner, CommandTimeout = CommandTimeout };
            if (DbTransaction is PgSqlTransaction t) c.Transaction = t.Inner;
            var bound = new List<PgSqlParameter>();
            if (CommandType == CommandType.StoredProcedure)
            {
                bound = Inputs;
                c.CommandText = "SELECT * FROM " + CommandText + "(" + string.Join(", ", bound.Select((p, i) => "@p" + (i + 1))) + ")";
            }
            else c.CommandText = Rewrite(CommandText, bound);
            for (int i = 0; i < bound.Count; i++) c.Parameters.Add(bound[i].ToNpgsql("p" + (i + 1)));
            return c;
        }

        private string Rewrite(string sql, List<PgSqlParameter> bound)
        {
            var sb = new StringBuilder();
            int positional = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char ch = sql[i];
                if (ch == '$' && i + 1 < sql.Length && sql[i + 1] == '$')
                {
                    int end = sql.IndexOf("$$", i + 2); end = end < 0 ? sql.Length - 1 : end + 1;
                    sb.Append(sql, i, end - i + 1); i = end;
                }
                else if (ch == '\'' || ch == '"')
                {
                    int end = sql.IndexOf(ch, i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    sb.Append(sql, i, end - i + 1); i = end;
                }
                else if (ch == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i); end = end < 0 ? sql.Length - 1 : end;
                    sb.Append(sql, i, end - i + 1); i = end;
                }
                else if (ch == '?' && positional < _parameters.Count)
                    sb.Append("@p").Append(Bind(_parameters.List[positional++], bound));
                else if (ch == ':' && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_') && (i == 0 || sql[i - 1] != ':'))
                {
                    int end = i + 1;
                    while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_')) end++;
                    int idx = _parameters.IndexOf(sql.Substring(i + 1, end - i - 1));
                    if (idx < 0) { sb.Append(ch); continue; }
                    sb.Append("@p").Append(Bind(_parameters.List[idx], bound)); i = end - 1;
                }
                else sb.Append(ch);
            }
            return sb.ToString();
        }

        private static int Bind(PgSqlParameter p, List<PgSqlParameter> bound)
        {
            int i = bound.IndexOf(p);
            if (i < 0) { bound.Add(p); i = bound.Count - 1; }
            return i + 1;
        }

        private PgSqlDataReader Run(CommandBehavior behavior) =>
            PgSqlException.Run(() => new PgSqlDataReader(Build().ExecuteReader(behavior)));

        public new PgSqlDataReader ExecuteReader() => Run(CommandBehavior.Default);
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(behavior);

        public override int ExecuteNonQuery()
        {
            if (CommandType != CommandType.StoredProcedure) return PgSqlException.Run(() => Build().ExecuteNonQuery());
            // The function's rows are counted, so a void function reports 1 (0 would read as a concurrency error).
            using (var r = Run(CommandBehavior.Default))
            {
                int rows = 0;
                while (PgSqlException.Run(r.Read)) { if (rows++ == 0) FillOutputs(r); }
                return rows;
            }
        }

        public override object ExecuteScalar()
        {
            using (var r = Run(CommandBehavior.Default))
            {
                if (!PgSqlException.Run(r.Read)) return null;
                if (CommandType == CommandType.StoredProcedure) FillOutputs(r);
                return r.GetValue(0);
            }
        }

        // Output parameters take the first row's columns, by name, else by their position among the outputs.
        private void FillOutputs(PgSqlDataReader r)
        {
            var outs = _parameters.List.Where(p => p.Direction != ParameterDirection.Input).ToList();
            for (int i = 0; i < outs.Count; i++)
            {
                int col = r.FieldCount - 1;
                while (col >= 0 && !string.Equals(r.GetName(col), outs[i].ParameterName, StringComparison.OrdinalIgnoreCase)) col--;
                if (col < 0 && i < r.FieldCount) col = i;
                if (col >= 0) outs[i].Value = r.GetValue(col);
            }
        }
    }

    public class PgSqlParameter : DbParameterBase, ICloneable
    {
        private PgSqlType? _type;
        private DbType? _dbType;

        public PgSqlParameter() { }
        public PgSqlParameter(string name, PgSqlType type) { ParameterName = name; _type = type; }

        public PgSqlType PgSqlType { get => _type ?? PgSqlType.Text; set => _type = value; }
        public override DbType DbType { get => _dbType ?? DbType.Object; set => _dbType = value; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { _dbType = null; }
        public object Clone() => MemberwiseClone();

        private static NpgsqlDbType Map(PgSqlType t)
        {
            switch (t)
            {
                case PgSqlType.BigInt: return NpgsqlDbType.Bigint;
                case PgSqlType.Boolean: return NpgsqlDbType.Boolean;
                case PgSqlType.ByteA: return NpgsqlDbType.Bytea;
                case PgSqlType.Char: return NpgsqlDbType.Char;
                case PgSqlType.Date: return NpgsqlDbType.Date;
                case PgSqlType.Double: return NpgsqlDbType.Double;
                case PgSqlType.Int: return NpgsqlDbType.Integer;
                case PgSqlType.Interval: return NpgsqlDbType.Interval;
                case PgSqlType.Numeric: return NpgsqlDbType.Numeric;
                case PgSqlType.RefCursor: return NpgsqlDbType.Refcursor;
                case PgSqlType.SmallInt: return NpgsqlDbType.Smallint;
                case PgSqlType.TimeStampTZ: return NpgsqlDbType.TimestampTz;
                case PgSqlType.Timestamp: return NpgsqlDbType.Timestamp;
                case PgSqlType.Uuid: return NpgsqlDbType.Uuid;
                default: return NpgsqlDbType.Text;
            }
        }

        private static Type ClrType(PgSqlType t) =>
            t == PgSqlType.BigInt ? typeof(long) : t == PgSqlType.Int ? typeof(int) : t == PgSqlType.SmallInt ? typeof(short)
            : t == PgSqlType.Double ? typeof(double) : t == PgSqlType.Numeric ? typeof(decimal) : t == PgSqlType.Boolean ? typeof(bool) : null;

        // Null or unset values go out as SQL NULL; numbers and enums are converted to the declared type;
        // a PgSqlArray becomes a typed .NET array; a timestamptz without a kind is local time.
        internal NpgsqlParameter ToNpgsql(string name)
        {
            var p = new NpgsqlParameter { ParameterName = name };
            object v = Value ?? DBNull.Value;
            if (_type is PgSqlType t)
            {
                if (v is PgSqlArray a)
                {
                    var et = ClrType(a.ElementType) ?? (a.ElementType == PgSqlType.TimeStampTZ || a.ElementType == PgSqlType.Timestamp || a.ElementType == PgSqlType.Date ? typeof(DateTime) : typeof(string));
                    var arr = Array.CreateInstance(et, a.Elements.Length);
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Convert.ChangeType(a.Elements[i], et), i);
                    p.NpgsqlDbType = NpgsqlDbType.Array | Map(a.ElementType);
                    v = arr;
                }
                else if (t == PgSqlType.Array) p.NpgsqlDbType = NpgsqlDbType.Array | NpgsqlDbType.Integer;
                else
                {
                    p.NpgsqlDbType = Map(t);
                    var clr = ClrType(t);
                    if (clr != null && v is IConvertible && !(v is DBNull) && v.GetType() != clr) v = Convert.ChangeType(v, clr);
                    else if (t == PgSqlType.Uuid && v is string s) v = Guid.Parse(s);
                    else if (t == PgSqlType.TimeStampTZ && v is DateTime d && d.Kind == DateTimeKind.Unspecified) v = DateTime.SpecifyKind(d, DateTimeKind.Local);
                }
            }
            else if (_dbType is DbType dt) p.DbType = dt;
            p.Value = v;
            return p;
        }
    }

    /// <summary>The parameter type 001's entity commands create; it carries their primitive kind (001's own enum, hence object).</summary>
    public class PgSqlDbParameter : PgSqlParameter
    {
        private object _kind;
        public object GetPrimitiveKind() => _kind;
        public void SetPrimitiveKind(object kind) { _kind = kind; }
    }

    public class PgSqlParameterCollection : DbParameterCollection
    {
        internal readonly List<PgSqlParameter> List = new List<PgSqlParameter>();

        /// <summary>
        /// The only Add overload with a name here. Devart's collection also has others, such as
        /// AddWithValue, which this stub does not declare.
        /// </summary>
        public PgSqlParameter Add(string name, PgSqlType type)
        {
            var p = new PgSqlParameter(name, type);
            List.Add(p);
            return p;
        }

        public new PgSqlParameter this[string name] => List[IndexOf(name)];

        public override int Count => List.Count;
        public override object SyncRoot => List;
        public override int Add(object value) { List.Add((PgSqlParameter)value); return List.Count - 1; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() => List.Clear();
        public override bool Contains(object value) => List.Contains(value as PgSqlParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)List).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => List.GetEnumerator();
        public override int IndexOf(object value) => List.IndexOf(value as PgSqlParameter);
        public override int IndexOf(string parameterName) =>
            List.FindIndex(p => string.Equals(p.ParameterName?.TrimStart(':', '@'), parameterName?.TrimStart(':', '@'), StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => List.Insert(index, (PgSqlParameter)value);
        public override void Remove(object value) => List.Remove(value as PgSqlParameter);
        public override void RemoveAt(int index) => List.RemoveAt(index);
        public override void RemoveAt(string parameterName) => List.RemoveAt(IndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => List[index];
        protected override DbParameter GetParameter(string parameterName) => this[parameterName];
        protected override void SetParameter(int index, DbParameter value) => List[index] = (PgSqlParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => List[IndexOf(parameterName)] = (PgSqlParameter)value;
    }
}
