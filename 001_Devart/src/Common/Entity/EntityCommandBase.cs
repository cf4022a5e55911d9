/*
 * Wraps the provider's inner command and reader in the DbCommand and DbDataReader types handed to
 * the framework. Command properties and execution calls forward to the inner command, except
 * DesignTimeVisible and ExecuteDbDataReader, which asks the subclass for an entity reader. That
 * reader keeps the list of result column types and converts each value read by ordinal to the CLR
 * type of its column. CommandDefinition can hold a text builder. The remaining types are an empty
 * builder singleton, a metadata catalog that counts zero segments and an interceptor that returns
 * a null reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Devart.Common.Entity
{
  /// <summary>
  /// The command the provider hands to the framework: a DbCommand over the provider's inner
  /// command. The framework clones it for every execution (ICloneable in the subclass).
  /// </summary>
  internal abstract class CommandDefinition : DbCommand
  {
    /// <summary>
    /// Null until Scalar is called; GetScalarBuilder returns whatever was stored last.
    /// </summary>
    private CommandTextBuilder scalarBuilder;

    /// <summary>
    /// Keeps the text builder of a placeholder command, which writes the text when the command
    /// runs.
    /// </summary>
    public void Scalar(CommandTextBuilder builder)
    {
      scalarBuilder = builder;
    }

    internal CommandTextBuilder GetScalarBuilder()
    {
      return scalarBuilder;
    }
  }

  /// <summary>
  /// Runs the inner command; the reader is wrapped so the framework gets the result columns in
  /// the types the query produced.
  /// </summary>
  internal abstract class EntityCommandBase : CommandDefinition
  {
    /// <summary>
    /// Every forwarded member dereferences this command, so a null command makes them throw
    /// NullReferenceException; it is fixed at construction.
    /// </summary>
    private DbCommandBase innerCommand;
    private CommandTreeBase commandTree;
    private List<TypeFacetBase> resultTypes;
    /// <summary>
    /// Null until SetCommandBuilder runs; the constructor leaves it unset.
    /// </summary>
    private DmlCommandBuilder commandBuilder;

    protected EntityCommandBase(DbCommandBase command, CommandTreeBase commandTree, List<TypeFacetBase> resultTypes)
    {
      innerCommand = command;
      this.commandTree = commandTree;
      // A null list becomes an empty one, so the result types can be read without null checks.
      this.resultTypes = resultTypes ?? new List<TypeFacetBase>();
    }

    protected abstract EntityDataReaderBase CreateEntityReader(CommandBehavior behavior);
    protected abstract SqlBuilderBase GetSqlBuilder();
    public abstract ServerVersionBase GetParameterBinder();
    public abstract object Clone();

    public DbCommandBase GetInnerCommand()
    {
      return innerCommand;
    }

    public CommandTreeBase GetCommandDefinition()
    {
      return commandTree;
    }

    public List<TypeFacetBase> GetResultTypes()
    {
      return resultTypes;
    }

    public DmlCommandBuilder GetCommandBuilder()
    {
      return commandBuilder;
    }

    public void SetCommandBuilder(DmlCommandBuilder value)
    {
      commandBuilder = value;
    }

    /// <summary>
    /// CommandText, timeout, command type, row source, connection and transaction all read and
    /// write the inner command, so setting them here changes it directly.
    /// </summary>
    public override string CommandText
    {
      get { return innerCommand.CommandText; }
      set { innerCommand.CommandText = value; }
    }

    public override int CommandTimeout
    {
      get { return innerCommand.CommandTimeout; }
      set { innerCommand.CommandTimeout = value; }
    }

    public override CommandType CommandType
    {
      get { return innerCommand.CommandType; }
      set { innerCommand.CommandType = value; }
    }

    public override UpdateRowSource UpdatedRowSource
    {
      get { return innerCommand.UpdatedRowSource; }
      set { innerCommand.UpdatedRowSource = value; }
    }

    public override bool DesignTimeVisible
    {
      // Always false, and the setter discards its value.
      get { return false; }
      set { }
    }

    protected override DbConnection DbConnection
    {
      get { return innerCommand.Connection; }
      set { innerCommand.Connection = value; }
    }

    protected override DbTransaction DbTransaction
    {
      get { return innerCommand.Transaction; }
      set { innerCommand.Transaction = value; }
    }

    protected override DbParameterCollection DbParameterCollection
    {
      // This is the inner command's own collection, so parameters added through the wrapper land
      // on the inner command.
      get { return innerCommand.Parameters; }
    }

    /// <summary>
    /// Cancel and Prepare act on the inner command.
    /// </summary>
    public override void Cancel()
    {
      innerCommand.Cancel();
    }

    public override void Prepare()
    {
      innerCommand.Prepare();
    }

    /// <summary>
    /// Non-query and scalar execution go straight to the inner command, so their results skip the
    /// type conversion the reader applies.
    /// </summary>
    public override int ExecuteNonQuery()
    {
      return innerCommand.ExecuteNonQuery();
    }

    public override object ExecuteScalar()
    {
      return innerCommand.ExecuteScalar();
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
      // Returns whatever reader the subclass builds for the behavior; the inner command is not run
      // here.
      return CreateEntityReader(behavior);
    }
  }

  /// <summary>
  /// A reader over the provider's reader. Values come as the provider reads them, converted to
  /// the CLR type of the result column where the query knows the type (an int column read into
  /// a long, a numeric into a double, and so on).
  /// </summary>
  internal abstract class EntityDataReaderBase : DbDataReader
  {
    private DbDataReader reader;
    /// <summary>
    /// Indexed by ordinal; a missing or null entry leaves that column in the provider's own type.
    /// </summary>
    private List<TypeFacetBase> resultTypes;

    protected EntityDataReaderBase(DbDataReader reader, List<TypeFacetBase> resultTypes)
    {
      this.reader = reader;
      this.resultTypes = resultTypes ?? new List<TypeFacetBase>();
    }

    /// <summary>
    /// Maps the column's primitive kind to one of twelve CLR types. Ordinals past the list, null
    /// entries and any other kind give null.
    /// </summary>
    private Type ResultType(int ordinal)
    {
      if (ordinal >= resultTypes.Count || resultTypes[ordinal] == null)
        return null;
      switch (resultTypes[ordinal].PrimitiveTypeKind)
      {
        case PrimitiveTypeKind.Boolean: return typeof(bool);
        case PrimitiveTypeKind.Byte: return typeof(byte);
        case PrimitiveTypeKind.SByte: return typeof(sbyte);
        case PrimitiveTypeKind.Int16: return typeof(short);
        case PrimitiveTypeKind.Int32: return typeof(int);
        case PrimitiveTypeKind.Int64: return typeof(long);
        case PrimitiveTypeKind.Single: return typeof(float);
        case PrimitiveTypeKind.Double: return typeof(double);
        case PrimitiveTypeKind.Decimal: return typeof(decimal);
        case PrimitiveTypeKind.String: return typeof(string);
        case PrimitiveTypeKind.DateTime: return typeof(DateTime);
        case PrimitiveTypeKind.Guid: return typeof(Guid);
        default: return null;
      }
    }

    public override object GetValue(int ordinal)
    {
      object value = reader.GetValue(ordinal);
      Type type = ResultType(ordinal);
      // Returns the value unchanged when it is null or DBNull, when the column has no known type,
      // when it already has that type, or when it is not IConvertible. For example, an Int32 5
      // read from an Int64 column reaches ChangeType and comes back as 5L, while a string read
      // from a String column is returned as is.
      if (value == null || value is DBNull || type == null || type.IsInstanceOfType(value) || !(value is IConvertible))
        return value;
      // Converts with the invariant culture; a value out of range for the target type, such as 300
      // for a Byte column, makes ChangeType throw OverflowException.
      return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    public override int GetValues(object[] values)
    {
      // Fills at most as many slots as both the array and the row have: a 3-slot array on a
      // 5-column row receives columns 0 to 2, and the result is 3.
      int count = Math.Min(values.Length, FieldCount);
      for (int i = 0; i < count; i++)
        values[i] = GetValue(i);
      return count;
    }

    /// <summary>
    /// The typed getters convert the provider's raw value straight to the requested type, not
    /// through GetValue, so the column's result type plays no part. A DBNull value makes ChangeType
    /// throw InvalidCastException, so callers check IsDBNull first.
    /// </summary>
    private T Get<T>(int ordinal)
    {
      return (T)Convert.ChangeType(reader.GetValue(ordinal), typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    public override bool GetBoolean(int ordinal) { return Get<bool>(ordinal); }
    public override byte GetByte(int ordinal) { return Get<byte>(ordinal); }
    public override char GetChar(int ordinal) { return Get<char>(ordinal); }
    public override DateTime GetDateTime(int ordinal) { return Get<DateTime>(ordinal); }
    public override decimal GetDecimal(int ordinal) { return Get<decimal>(ordinal); }
    public override double GetDouble(int ordinal) { return Get<double>(ordinal); }
    public override float GetFloat(int ordinal) { return Get<float>(ordinal); }
    public override short GetInt16(int ordinal) { return Get<short>(ordinal); }
    public override int GetInt32(int ordinal) { return Get<int>(ordinal); }
    public override long GetInt64(int ordinal) { return Get<long>(ordinal); }
    /// <summary>
    /// Turns any value, not only strings, into invariant-culture text, so a decimal 1.5 reads back
    /// as "1.5" whatever the current culture.
    /// </summary>
    public override string GetString(int ordinal) { return Convert.ToString(reader.GetValue(ordinal), System.Globalization.CultureInfo.InvariantCulture); }
    /// <summary>
    /// GUIDs, byte and char chunks, type names, names and ordinals come from the provider's reader
    /// with no conversion.
    /// </summary>
    public override Guid GetGuid(int ordinal) { return reader.GetGuid(ordinal); }
    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
    public override string GetDataTypeName(int ordinal) { return reader.GetDataTypeName(ordinal); }
    /// <summary>
    /// Reports the type GetValue converts to, falling back to the provider's own type where no
    /// result type is known.
    /// </summary>
    public override Type GetFieldType(int ordinal) { return ResultType(ordinal) ?? reader.GetFieldType(ordinal); }
    public override string GetName(int ordinal) { return reader.GetName(ordinal); }
    public override int GetOrdinal(string name) { return reader.GetOrdinal(name); }
    public override bool IsDBNull(int ordinal) { return reader.IsDBNull(ordinal); }
    public override int FieldCount { get { return reader.FieldCount; } }
    /// <summary>
    /// Both indexers go through GetValue and so return converted values; the name indexer first
    /// resolves the ordinal with the provider's GetOrdinal.
    /// </summary>
    public override object this[int ordinal] { get { return GetValue(ordinal); } }
    public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
    public override int RecordsAffected { get { return reader.RecordsAffected; } }
    public override bool HasRows { get { return reader.HasRows; } }
    public override bool IsClosed { get { return reader.IsClosed; } }
    public override int Depth { get { return reader.Depth; } }
    public override bool NextResult() { return reader.NextResult(); }
    public override bool Read() { return reader.Read(); }
    /// <summary>
    /// The enumerator is built over this wrapper, not the inner reader, so enumerated records are
    /// read through the wrapper.
    /// </summary>
    public override System.Collections.IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    public override void Close() { reader.Close(); }

    protected override void Dispose(bool disposing)
    {
      // Disposing also disposes the inner reader; the base class runs in either case.
      if (disposing)
        reader.Dispose();
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The reader the PostgreSQL entity command returns.
  /// </summary>
  internal class SqlFunctionCallNode : EntityDataReaderBase
  {
    /// <summary>
    /// Adds nothing to the base; the reader and result types pass straight through.
    /// </summary>
    public SqlFunctionCallNode(DbDataReader reader, List<TypeFacetBase> resultTypes)
      : base(reader, resultTypes)
    {
    }
  }

  /// <summary>
  /// Writes SQL for a command at execution time; the entity commands of this provider have their
  /// text written when they are built, so theirs is the empty builder.
  /// </summary>
  internal abstract class SqlBuilderBase
  {
  }

  internal sealed class SqlNullNode : SqlBuilderBase
  {
    /// <summary>
    /// One shared instance; the private constructor keeps it the only one.
    /// </summary>
    internal static readonly SqlNullNode Instance = new SqlNullNode();

    private SqlNullNode()
    {
    }
  }

  /// <summary>
  /// Commands whose text is one of the provider's metadata queries are answered by the metadata
  /// interceptor; this provider sends every command to the server (no segments).
  /// </summary>
  internal static class MetadataQueryCatalog
  {
    internal static int CountSegments(string commandText)
    {
      // Returns 0 for any text, including null or empty.
      return 0;
    }
  }

  internal class MetadataReaderInterceptor
  {
    private EntityCommandBase command;

    public MetadataReaderInterceptor(EntityCommandBase command, ServerVersionBase serverVersion)
    {
      // Keeps the command it was built for.
      this.command = command;
    }

    internal DbDataReader InterceptReader(int segments)
    {
      // Returns null whatever the segment count.
      return null;
    }
  }
}
