/*
 * Builds the parameters for a generated command and turns constants into SQL literal text.
 * ParameterBuilderBase keeps one list of parameters for a command. Each parameter it makes, from a
 * constant, a function parameter reference or an existing command parameter, gets its DbType from
 * the type facet's primitive kind. When the provider's ReuseParameters flag is on, a parameter
 * already held for the same DbType may be handed back instead of a new one. Names for new
 * parameters come from a counter that skips names already in the list. LiteralFormatterBase
 * instead dispatches a constant on its primitive kind to a per-type formatter that a dialect
 * subclass can override.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Derived classes say how a parameter is created (NewParameter) and which held parameter a new
  /// one may share (SelectExisting); the base keeps the list and the naming and typing rules.
  /// </summary>
  internal abstract class ParameterBuilderBase
  {
    /// <summary>
    /// Every parameter this builder hands out for the command, in the order added; a reused
    /// parameter appears once.
    /// </summary>
    private List<DbParameterBase> parameters;
    /// <summary>
    /// Parameters grouped by DbType to find reuse candidates; created only when ReuseParameters is
    /// on at construction and null otherwise, so every reader checks the flag first.
    /// </summary>
    private Dictionary<DbType, List<DbParameterBase>> typeParameters;
    /// <summary>
    /// Only grows; GenerateParameterName advances it past every name it tries, including the names
    /// it skips.
    /// </summary>
    protected int ParameterCounter;

    internal const int UnsupportedTypeErrorCode = 8001;
    internal const int InvalidTypeErrorCode = 8002;

    public ParameterBuilderBase()
    {
      Parameters = new List<DbParameterBase>();
      // The flag is read from the provider here and again at each add or lookup.
      if (ProviderRegistry.TypeProvider().ReuseParameters)
        TypeParameters = new Dictionary<DbType, List<DbParameterBase>>();
    }

    /// <summary>
    /// List of parameters
    /// </summary>
    public List<DbParameterBase> Parameters
    {
      get { return parameters; }
      private set { parameters = value; }
    }

    /// <summary>
    /// Parameter char prefix
    /// </summary>
    public virtual string ParameterMarker
    {
      get { return ":"; }
    }

    /// <summary>
    /// Dictionary Type-Parameters
    /// </summary>
    private Dictionary<DbType, List<DbParameterBase>> TypeParameters
    {
      get { return typeParameters; }
      set { typeParameters = value; }
    }

    /// <summary>
    /// Gets the held parameters that share parameter's DbType and returns the one it may share, or
    /// null so that parameter is added as new.
    /// </summary>
    protected abstract DbParameterBase SelectExisting(List<DbParameterBase> list, DbParameterBase parameter);

    protected abstract DbParameterBase NewParameter();
    public abstract List<DbParameterBase> BuildParameters(FunctionDescriptor function);

    public abstract void BuildParameters(IEnumerable<DbParameter> parameters, ServerVersionBase serverVersion);

    public abstract void ResetParameters(IEnumerable<DbParameter> parameters, ServerVersionBase serverVersion);

    /// <summary>
    /// Adding parameter into list of parameters
    /// </summary>
    /// <param name="parameter">Specified parameter</param>
    private void AddParameter(DbParameterBase parameter)
    {
      // Keeps the typed index in step with Parameters so later lookups see this parameter.
      if (ProviderRegistry.TypeProvider().ReuseParameters)
      {
        List<DbParameterBase> paramList;
        // The first parameter of a DbType creates that DbType's bucket.
        if (!TypeParameters.TryGetValue(parameter.DbType, out paramList))
        {
          paramList = new List<DbParameterBase>();
          TypeParameters.Add(parameter.DbType, paramList);
        }
        paramList.Add(parameter);
      }
      Parameters.Add(parameter);
    }

    /// <summary>
    /// Looking for parameter with specified DbType
    /// </summary>
    /// <param name="parameter">Specified parameter</param>
    /// <returns>Parameter witch specified DbType or null if it's not exist</returns>
    private DbParameterBase GetMatchParam(DbParameterBase parameter)
    {
      List<DbParameterBase> paramList;
      // With no bucket for the DbType there is nothing to reuse, so the result is null and
      // SelectExisting is not called; callers check ReuseParameters first because the dictionary
      // is null otherwise.
      return TypeParameters.TryGetValue(parameter.DbType, out paramList) ? SelectExisting(paramList, parameter) : null;
    }

    /// <summary>
    /// Generation of parameter name
    /// </summary>
    /// <returns>Name of the new parameter</returns>
    protected virtual string GenerateParameterName()
    {
      string name;
      // Example: with "p0" already in Parameters and the counter at 0, "p0" is tried and rejected,
      // "p1" is returned and the counter ends at 2. Each try scans the whole list.
      do
      {
        name = "p" + ParameterCounter.ToString(CultureInfo.InvariantCulture);
        ParameterCounter++;
      }
      while (Parameters.Any(p => p.ParameterName == name));
      return name;
    }

    /// <summary>
    /// Adding typizied parameter
    /// </summary>
    /// <param name="typeUsage">Parameter's StoreType</param>
    internal void InitializeParameter(DbParameterBase parameter, TypeFacetBase typeUsage)
    {
      // Resolving comes first: it sets Direction to Input and the DbType, and ApplyValue may then
      // change both the type and the value.
      DbType newParamType = ResolveDbType(parameter, typeUsage);
      ApplyValue(parameter, parameter.Value, newParamType, typeUsage);
    }

    protected virtual void ApplyValue(DbParameterBase parameter, object value, DbType newParamType, TypeFacetBase typeUsage)
    {
      // A Guid-typed parameter is sent as text: a Guid value becomes its string form, and the
      // DbType becomes AnsiString whatever the value is; a null or non-Guid value is left
      // unchanged.
      if (newParamType == DbType.Guid)
      {
        if ((value != null) && ((value is Guid)))
          parameter.Value = ((Guid)value).ToString();
        parameter.DbType = DbType.AnsiString;
      }
      else
      {
        parameter.DbType = newParamType;
      }
    }

    /// <summary>
    /// Adding typizied parameter
    /// </summary>
    /// <param name="typeUsage">Parameter's StoreType</param>
    /// <returns>DbType of added parameter</returns>
    protected DbType ResolveDbType(DbParameterBase parameter, TypeFacetBase typeUsage)
    {
      if (parameter == null)
        throw new ArgumentNullException("parameter");

      if (typeUsage == null)
        throw new ArgumentNullException("typeUsage");

      // Every parameter typed here becomes an input, so a caller that needs another direction must
      // set it afterwards.
      parameter.Direction = ParameterDirection.Input;
      // No case produces DateTime2, so it marks "no case matched": a primitive kind without a case
      // ends in the throw below.
      DbType paramType = DbType.DateTime2;
      switch (typeUsage.PrimitiveTypeKind)
      {
        case PrimitiveTypeKind.String:
          paramType = DbType.String;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Int32:
          paramType = DbType.Int32;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Int64:
          paramType = DbType.Int64;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Double:
          paramType = DbType.Double;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Decimal:
          paramType = DbType.Decimal;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.DateTime:
          paramType = DbType.DateTime;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Int16:
          paramType = DbType.Int16;
          parameter.DbType = paramType;
          break;
        // Byte, SByte, Guid and DateTimeOffset go through virtual hooks so a provider can map them
        // to other DbTypes; each hook must set parameter.DbType itself.
        case PrimitiveTypeKind.Byte:
          paramType = ResolveByteType(parameter, typeUsage);
          break;
        case PrimitiveTypeKind.SByte:
          paramType = ResolveSByteType(parameter, typeUsage);
          break;
        case PrimitiveTypeKind.Single:
          paramType = DbType.Single;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Time:
          paramType = DbType.Time;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Binary:
          paramType = DbType.Binary;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Boolean:
          paramType = DbType.Boolean;
          parameter.DbType = paramType;
          break;
        case PrimitiveTypeKind.Guid:
          paramType = ResolveGuidType(parameter, typeUsage);
          break;
        case PrimitiveTypeKind.DateTimeOffset:
          paramType = ResolveDateTimeOffsetType(parameter, typeUsage);
          break;
      }
      // A hook that returns DateTime2 is rejected here as well.
      if (paramType == DbType.DateTime2)
        throw ExceptionFactory.CreateTypeUsageError(typeUsage);
      return paramType;
    }

    protected virtual DbType ResolveGuidType(DbParameterBase parameter, TypeFacetBase typeUsage)
    {
      parameter.DbType = DbType.Guid;
      return parameter.DbType;
    }

    protected virtual DbType ResolveByteType(DbParameterBase parameter, TypeFacetBase typeUsage)
    {
      parameter.DbType = DbType.Byte;
      return parameter.DbType;
    }

    protected virtual DbType ResolveSByteType(DbParameterBase parameter, TypeFacetBase typeUsage)
    {
      parameter.DbType = DbType.SByte;
      return parameter.DbType;
    }

    protected virtual DbType ResolveDateTimeOffsetType(DbParameterBase parameter, TypeFacetBase typeUsage)
    {
      parameter.DbType = DbType.DateTimeOffset;
      return parameter.DbType;
    }

    public DbParameterBase CreateFromValue(ConstantExpression constParam)
    {
      // A parameter built from a value always gets a generated name, so two constants never
      // collide on name.
      DbParameterBase parameter = NewParameter();
      parameter.ParameterName = GenerateParameterName();
      // The constant expression also serves as the type facet, so its primitive kind picks the
      // DbType.
      return AddParameter(parameter, constParam, constParam.Value);
    }

    public DbParameterBase CreateFromDefinition(ParameterReferenceExpression funcParam)
    {
      DbParameterBase parameter = NewParameter();
      parameter.ParameterName = funcParam.ParameterName;
      parameter.Direction = ToParameterDirection(funcParam.Mode);
      // A definition carries no value, so Value stays null until the caller sets it.
      return AddParameter(parameter, funcParam, null);
    }

    private DbParameterBase AddParameter(DbParameterBase parameter, TypeFacetBase typeUsage, object value)
    {
      // The value is set before typing because ApplyValue may rewrite it; a Guid becomes a string.
      parameter.Value = value;

      InitializeParameter(parameter, typeUsage);

      if (ProviderRegistry.TypeProvider().ReuseParameters)
      {
        DbParameterBase reuseParameter = GetMatchParam(parameter);
        // When a match exists it is returned in place of the new parameter, which never enters
        // Parameters, so the caller must use the returned object; the identity test covers
        // SelectExisting handing back the parameter itself.
        if ((reuseParameter != null) && (reuseParameter != parameter))
          return reuseParameter;
      }

      AddParameter(parameter);

      return parameter;
    }

    /// <summary>
    /// Creating parameters for the function import command
    /// </summary>
    /// <param name="funcCommand">Function import command</param>
    /// <returns>List of created parameters</returns>
    public virtual List<DbParameterBase> CreateParameters(FunctionDescriptor funcCommand)
    {
      // This list stands apart: its parameters are not added to Parameters or to the DbType index,
      // are not reused and keep the names from the function definition.
      List<DbParameterBase> funcParams = new List<DbParameterBase>();

      foreach (ParameterReferenceExpression tree in funcCommand.GetParameters())
      {
        DbParameterBase param = NewParameter();
        param.ParameterName = tree.ParameterName;

        InitializeParameter(param, tree);
        // Set after InitializeParameter, which resets Direction to Input.
        param.Direction = ToParameterDirection(tree.Mode);

        funcParams.Add(param);
      }

      return funcParams;
    }

    /// <summary>
    /// Converting the ParameterMode type to System.Data.ParameterDirection type
    /// </summary>
    /// <param name="mode">The ParameterMode value</param>
    /// <returns>System.Data.ParameterDirection value</returns>
    protected ParameterDirection ToParameterDirection(ParameterMode mode)
    {
      // Any mode other than the four listed throws NotSupportedException.
      switch (mode)
      {
        case ParameterMode.In:
          return ParameterDirection.Input;
        case ParameterMode.Out:
          return ParameterDirection.Output;
        case ParameterMode.InOut:
          return ParameterDirection.InputOutput;
        case ParameterMode.ReturnValue:
          return ParameterDirection.ReturnValue;
        default:
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Renames each non-return parameter of an existing command to a generated name and registers
    /// it here, returning the old names in command order. Example with reuse off and a fresh
    /// builder: parameters "a" (ReturnValue), "b" and "c" give the result ["b", "c"], and the
    /// command ends up holding "p0" and "p1".
    /// </summary>
    internal List<string> ExtractParameterNames(System.Data.Common.DbCommand command, List<TypeFacetBase> parameterOrder)
    {
      List<string> originalNames = new List<string>();
      if (command.Parameters.Count == 0)
        return originalNames;

      for (int index = 0; index < command.Parameters.Count; index++)
      {
        // Every entry must be a DbParameterBase; any other parameter type makes the cast throw
        // InvalidCastException.
        DbParameterBase param = (DbParameterBase)command.Parameters[index];

        if (param.Direction == ParameterDirection.ReturnValue)
        {
          // parameterOrder is indexed like command.Parameters, so the return value's entry is
          // dropped there at the same index; the return value gets no new name and is not
          // registered.
          if (parameterOrder != null)
            parameterOrder.RemoveAt(index);
          continue;
        }

        originalNames.Add(param.ParameterName);
        // The original name is recorded before renaming so the result keeps the caller's names.
        param.ParameterName = GenerateParameterName();
        if (ProviderRegistry.TypeProvider().ReuseParameters)
        {
          DbParameterBase reuseParameter = GetMatchParam(param);
          if ((reuseParameter != null) && (reuseParameter != param))
          {
            // The command slot now holds the shared parameter, so this renamed one leaves the
            // command; its original name still stays in the result.
            command.Parameters[index] = reuseParameter;
            continue;
          }
        }

        // Not reused, so it joins Parameters and the DbType index.
        AddParameter(param);
      }
      return originalNames;
    }
  }

  /// <summary>
  /// Turns a typed constant into SQL literal text; derived classes must supply the DateTime and
  /// Time formats and may override the others for their dialect.
  /// </summary>
  internal abstract class LiteralFormatterBase
  {
    protected LiteralFormatterBase()
    {
    }

    internal string FormatValue(ConstantExpression constParam)
    {
      // The constant's Size is passed on as databaseType; the base formatters ignore it.
      return FormatTypedValue(constParam.Value, constParam.PrimitiveType(), constParam.Size());
    }

    internal string FormatTypedValue(object constant, PrimitiveTypeKind primitiveType, int databaseType)
    {
      // Any primitive kind not listed here throws the primitive-type error.
      switch (primitiveType)
      {
        case PrimitiveTypeKind.String:
          return FormatString(constant, databaseType);
        case PrimitiveTypeKind.Int32:
          return FormatInt32(constant, databaseType);
        case PrimitiveTypeKind.Int64:
          return FormatInt64(constant, databaseType);
        case PrimitiveTypeKind.Double:
          return FormatDouble(constant, databaseType);
        case PrimitiveTypeKind.Decimal:
          return FormatDecimal(constant, databaseType);
        case PrimitiveTypeKind.DateTime:
          return FormatDateTime(constant, databaseType);
        case PrimitiveTypeKind.Int16:
          return FormatInt16(constant, databaseType);
        case PrimitiveTypeKind.SByte:
          return FormatSByte(constant, databaseType);
        case PrimitiveTypeKind.Byte:
          return FormatByte(constant, databaseType);
        case PrimitiveTypeKind.Single:
          return FormatSingle(constant, databaseType);
        case PrimitiveTypeKind.DateTimeOffset:
          return FormatDateTimeOffset(constant, databaseType);
        case PrimitiveTypeKind.Time:
          return FormatTime(constant, databaseType);
        case PrimitiveTypeKind.Binary:
          return FormatBinary(constant, databaseType);
        case PrimitiveTypeKind.Boolean:
          return FormatBoolean(constant, databaseType);
        case PrimitiveTypeKind.Guid:
          return FormatGuid(constant, databaseType);
        default:
          throw ExceptionFactory.CreatePrimitiveTypeError(primitiveType);
      }
    }

    /// <summary>
    /// Integer kinds use plain ToString with no culture argument.
    /// </summary>
    internal virtual string FormatSByte(object constant, int databaseType)
    {
      return constant.ToString(); ;
    }

    internal virtual string FormatByte(object constant, int databaseType)
    {
      return constant.ToString(); ;
    }

    internal virtual string FormatInt16(object constant, int databaseType)
    {
      return constant.ToString();
    }

    internal virtual string FormatInt32(object constant, int databaseType)
    {
      return constant.ToString();
    }

    internal virtual string FormatInt64(object constant, int databaseType)
    {
      return constant.ToString();
    }

    /// <summary>
    /// Float, double and decimal values are written with the invariant culture, so the decimal
    /// point is always '.': 1.5 stays "1.5" even where the current culture writes "1,5". Other
    /// value types fall back to ToString.
    /// </summary>
    internal virtual string FormatSingle(object constant, int databaseType)
    {
      if (constant is float)
        return ((float)constant).ToString(CultureInfo.InvariantCulture);
      if (constant is double)
        return ((double)constant).ToString(CultureInfo.InvariantCulture);
      if (constant is decimal)
        return ((decimal)constant).ToString(CultureInfo.InvariantCulture);

      return constant.ToString();
    }

    internal virtual string FormatDouble(object constant, int databaseType)
    {
      if (constant is double)
        return ((double)constant).ToString(CultureInfo.InvariantCulture);
      if (constant is float)
        return ((float)constant).ToString(CultureInfo.InvariantCulture);
      if (constant is decimal)
        return ((decimal)constant).ToString(CultureInfo.InvariantCulture);

      return constant.ToString();
    }

    internal virtual string FormatDecimal(object constant, int databaseType)
    {
      if (constant is decimal)
        return ((decimal)constant).ToString(CultureInfo.InvariantCulture);
      if (constant is double)
        return ((double)constant).ToString(CultureInfo.InvariantCulture);
      if (constant is float)
        return ((float)constant).ToString(CultureInfo.InvariantCulture);

      return constant.ToString();
    }

    internal abstract string FormatDateTime(object constant, int databaseType);

    internal virtual string FormatDateTimeOffset(object constant, int databaseType)
    {
      // Kinds with no literal form in the base throw NotSupportedException; a dialect overrides
      // the method to support them.
      throw CreateUnsupportedError(PrimitiveTypeKind.DateTimeOffset);
    }

    internal virtual string FormatString(object constant, int databaseType)
    {
      // A constant that is not a string becomes null through the as-cast before quoting.
      return QuoteString(constant as string);
    }

    internal abstract string FormatTime(object constant, int databaseType);

    internal virtual string FormatBinary(object constant, int databaseType)
    {
      throw CreateUnsupportedError(PrimitiveTypeKind.Binary);
    }

    internal virtual string FormatBoolean(object constant, int databaseType)
    {
      // The constant must be a bool or the cast throws; true becomes "1" and false becomes "0".
      if (!((bool)constant))
        return "0";
      return "1";
    }

    internal virtual string FormatGuid(object constant, int databaseType)
    {
      // Guid.ToString gives the 36-character hyphenated form, which is then quoted like any
      // string.
      return QuoteString(((Guid)constant).ToString());
    }

    private static readonly char[] HexDigits = new char[16] { '0', '1', '2', '3', 
						'4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

    internal static string ToHexString(byte[] bytes)
    {
      // Two uppercase hex digits per byte, high nibble first: { 0x0F, 0xA0 } gives "0FA0". The
      // builder's capacity matches the output length exactly.
      StringBuilder sb2 = new StringBuilder(bytes.Length * 2);
      for (int i = 0; i < bytes.Length; ++i)
      {
        sb2.Append(HexDigits[(bytes[i] & 0xF0) >> 4]);
        sb2.Append(HexDigits[(bytes[i] & 0x0F)]);
      }
      return sb2.ToString();
    }

    protected string QuoteString(string str)
    {
      // Every quoted literal in this class and its dialect subclasses goes through this one call.
      return SqlContext.AtomizeString(str);
    }

    protected NotSupportedException CreateUnsupportedError(PrimitiveTypeKind primitiveTypeKind)
    {
      // The exception is returned rather than thrown, so callers write throw
      // CreateUnsupportedError(...).
      return new NotSupportedException(string.Format("Unsupported literal primitive type kind '{0}'.", primitiveTypeKind));
    }
  }
}
