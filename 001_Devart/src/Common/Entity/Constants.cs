/*
 * Holds the string constants the entity layer uses as names: condition functions, SQL option keys,
 * canonical Edm function names with their namespace, aggregate names, prefixed SQL Server function
 * names, and CLR member names grouped by declaring type. Every class is internal and static and
 * holds const strings or nested classes of them. The values are therefore compile-time constants,
 * copied into each place that uses them and usable as switch case labels. The Edm namespace
 * constant is the value the PostgreSQL rewriter compares a function's database name with before it
 * adds DateTime casts.
 */
using System;
namespace Devart.Common.Entity
{
  /// <summary>
  /// The three LIKE-style conditions share their words with LikeType.StartsWith, Contains and
  /// EndsWith, and each value repeats its identifier, e.g. ContainsCondition holds
  /// "ContainsCondition".
  /// </summary>
  internal static class ConditionFunctionNames
  {
    public const string ContainsCondition = "ContainsCondition";
    public const string EndsWithCondition = "EndsWithCondition";
    public const string StartsWithCondition = "StartsWithCondition";
  }

  /// <summary>
  /// Keys of the SQL generation options. Group-like names (SqlFormatting, QueryOptions, DmlOptions,
  /// BatchUpdates, CodeFirstOptions, Workarounds, DatabaseScript) sit beside bare words such as
  /// Enabled, Table, Column, Add, Remove and Clear, and nothing in this class ties an entry to a
  /// group.
  /// </summary>
  internal static class SqlOptionNames
  {
    internal const string SqlFormatting = "SqlFormatting";
    internal const string ExtraSpaces = "ExtraSpaces";
    internal const string MultilineStatements = "MultilineStatements";
    internal const string Indenting = "Indenting";
    internal const string Identation = "Identation";
    internal const string ColumnListStacking = "ColumnListStacking";
    internal const string QueryOptions = "QueryOptions";
    internal const string NoEscapeLike = "NoEscapeLike";
    internal const string CaseInsensitiveLike = "CaseInsensitiveLike";
    internal const string CaseInsensitiveComparison = "CaseInsensitiveComparison";
    internal const string UseCSharpNullComparisonBehavior = "UseCSharpNullComparisonBehavior";
    internal const string DmlOptions = "DmlOptions";
    internal const string EmptyUpdates = "EmptyUpdates";
    /// <summary>
    /// InsertNullBehaviour and DeleteDatabaseBehaviour carry the same text as the enum types of
    /// those names declared in Enums.cs.
    /// </summary>
    internal const string InsertNullBehaviour = "InsertNullBehaviour";
    internal const string ParametersAsLiterals = "ParametersAsLiterals";
    internal const string ReuseParameters = "ReuseParameters";
    internal const string BatchUpdates = "BatchUpdates";
    internal const string Enabled = "Enabled";
    internal const string BatchSize = "BatchSize";
    internal const string AsynchronousBatch = "AsynchronousBatch";
    internal const string ConcurrencyCheck = "ConcurrencyCheck";
    internal const string CodeFirstOptions = "CodeFirstOptions";
    internal const string AddTableNameInDefaultIndexName = "AddTableNameInDefaultIndexName";
    internal const string DisableIndexQuoting = "DisableIndexQuoting";
    internal const string RemoveSchemaFromDefaultConstraintName = "RemoveSchemaFromDefaultConstraintName";
    internal const string TruncateLongDefaultNames = "TruncateLongDefaultNames";
    internal const string Workarounds = "Workarounds";
    internal const string IgnoreSchemaName = "IgnoreSchemaName";
    internal const string IgnoreDboSchemaName = "IgnoreDboSchemaName";
    internal const string DisableQuoting = "DisableQuoting";
    internal const string UseInvariantProviderManifestToken = "UseInvariantProviderManifestToken";
    internal const string ProviderManifestToken = "ProviderManifestToken";
    internal const string DatabaseScript = "DatabaseScript";
    internal const string Schema = "Schema";
    internal const string DeleteDatabaseBehaviour = "DeleteDatabaseBehaviour";
    internal const string PrimaryKey = "PrimaryKey";
    internal const string ForeignKey = "ForeignKey";
    internal const string IndexCreation = "IndexCreation";
    internal const string Table = "Table";
    internal const string Tablespace = "Tablespace";
    internal const string Column = "Column";
    internal const string Index = "Index";
    internal const string Add = "Add";
    internal const string Remove = "Remove";
    internal const string Clear = "Clear";
    /// <summary>
    /// The only key here whose value differs from its identifier.
    /// </summary>
    internal const string XmlNamespace = "xmlns";
  }

  /// <summary>
  /// Canonical function names. Edm is the namespace, not a function: the rewriter's
  /// FunctionExpressionHandle acts only on functions whose database name equals it. Every other
  /// entry is a bare name with no namespace part, spelled exactly as its identifier.
  /// </summary>
  internal static class EdmFunctionNames
  {
    public const string Edm = "Edm";
    public const string Abs = "Abs";
    public const string AddDays = "AddDays";
    public const string AddHours = "AddHours";
    public const string AddMilliseconds = "AddMilliseconds";
    public const string AddMicroseconds = "AddMicroseconds";
    public const string AddMinutes = "AddMinutes";
    public const string AddMonths = "AddMonths";
    public const string AddNanoseconds = "AddNanoseconds";
    public const string AddSeconds = "AddSeconds";
    public const string AddYears = "AddYears";
    public const string BitwiseAnd = "BitwiseAnd";
    public const string BitwiseNot = "BitwiseNot";
    public const string BitwiseOr = "BitwiseOr";
    public const string BitwiseXor = "BitwiseXor";
    public const string Ceiling = "Ceiling";
    public const string Concat = "Concat";
    public const string Contains = "Contains";
    public const string CreateDateTime = "CreateDateTime";
    public const string CreateDateTimeOffset = "CreateDateTimeOffset";
    public const string CreateTime = "CreateTime";
    public const string CurrentDateTime = "CurrentDateTime";
    public const string CurrentUtcDateTime = "CurrentUtcDateTime";
    public const string CurrentDateTimeOffset = "CurrentDateTimeOffset";
    public const string Day = "Day";
    public const string DayOfYear = "DayOfYear";
    public const string DiffDays = "DiffDays";
    public const string DiffHours = "DiffHours";
    public const string DiffMicroseconds = "DiffMicroseconds";
    public const string DiffMilliseconds = "DiffMilliseconds";
    public const string DiffMinutes = "DiffMinutes";
    public const string DiffMonths = "DiffMonths";
    public const string DiffNanoseconds = "DiffNanoseconds";
    public const string DiffSeconds = "DiffSeconds";
    public const string DiffYears = "DiffYears";
    public const string EndsWith = "EndsWith";
    public const string StringEquals = "StringEquals";
    public const string Floor = "Floor";
    public const string GetTotalOffsetMinutes = "GetTotalOffsetMinutes";
    public const string Hour = "Hour";
    public const string IndexOf = "IndexOf";
    public const string Left = "Left";
    public const string Length = "Length";
    public const string LTrim = "LTrim";
    public const string Millisecond = "Millisecond";
    public const string Minute = "Minute";
    public const string Month = "Month";
    public const string NewGuid = "NewGuid";
    public const string Power = "Power";
    public const string Replace = "Replace";
    public const string Reverse = "Reverse";
    public const string Round = "Round";
    public const string RTrim = "RTrim";
    public const string Right = "Right";
    public const string Second = "Second";
    public const string Substring = "Substring";
    public const string ToLower = "ToLower";
    public const string ToUpper = "ToUpper";
    public const string Trim = "Trim";
    public const string Truncate = "Truncate";
    public const string TruncateTime = "TruncateTime";
    public const string StartsWith = "StartsWith";
    public const string Year = "Year";
  }

  /// <summary>
  /// Aggregate names; Count and BigCount are separate entries, and StDev/StDevP and Var/VarP come
  /// in pairs that differ only by the trailing P.
  /// </summary>
  internal static class AggregateFunctionNames
  {
    public const string Sum = "Sum";
    public const string Min = "Min";
    public const string Max = "Max";
    public const string Avg = "Avg";
    public const string Count = "Count";
    public const string BigCount = "BigCount";
    public const string StDev = "StDev";
    public const string StDevP = "StDevP";
    public const string Var = "Var";
    public const string VarP = "VarP";
  }

  /// <summary>
  /// SqlServer is the bare namespace, and SqlServerPrefix is the same text plus an underscore.
  /// Every other value is that prefix followed by the upper-case function name. The prefix is 10
  /// characters long, so cutting the first 10 from "SqlServer_CURRENT_USER" leaves "CURRENT_USER",
  /// where the remaining underscore belongs to the function name.
  /// </summary>
  internal static class SqlServerFunctionNames
  {
    public const string SqlServer = "SqlServer";
    public const string SqlServerPrefix = "SqlServer_";
    public const string SqlServerAcos = "SqlServer_ACOS";
    public const string SqlServerAscii = "SqlServer_ASCII";
    public const string SqlServerAsin = "SqlServer_ASIN";
    public const string SqlServerAtan = "SqlServer_ATAN";
    public const string SqlServerAtn2 = "SqlServer_ATN2";
    public const string SqlServerChar = "SqlServer_CHAR";
    public const string SqlServerCos = "SqlServer_COS";
    public const string SqlServerCurrentUser = "SqlServer_CURRENT_USER";
    public const string SqlServerDataLength = "SqlServer_DATALENGTH";
    public const string SqlServerDatePart = "SqlServer_DATEPART";
    public const string SqlServerExp = "SqlServer_EXP";
    public const string SqlServerRand = "SqlServer_RAND";
    public const string SqlServerSign = "SqlServer_SIGN";
    public const string SqlServerSin = "SqlServer_SIN";
    public const string SqlServerSoundex = "SqlServer_SOUNDEX";
    public const string SqlServerSqrt = "SqlServer_SQRT";
    public const string SqlServerStr = "SqlServer_STR";
    public const string SqlServerTan = "SqlServer_TAN";
  }
}
namespace Devart.Common.Entity
{
  /// <summary>
  /// CLR member names in nested classes, one per declaring type. Some values are bare member names
  /// ("Atan", "Ticks"). Others include the type ("Math.Max", "IPAddress.Parse",
  /// "Dictionary.Count"), so each has to be matched as the whole string shown.
  /// </summary>
  internal static class ClrMemberNames
  {
    internal static class ClrMathMembers
    {
      public const string Atan = "Atan";
      public const string Cos = "Cos";
      public const string CosH = "CosH";
      public const string Log = "Log";
      public const string Log10 = "Log10";
      public const string Log2 = "Log2";
      /// <summary>
      /// MathMax and MathMin are the only entries of ClrMathMembers that include the type name.
      /// </summary>
      public const string MathMax = "Math.Max";
      public const string MathMin = "Math.Min";
      public const string Sin = "Sin";
      public const string SinH = "SinH";
      public const string Tan = "Tan";
      public const string TanH = "TanH";
      public const string Atan2 = "Atan2";
      public const string Acos = "Acos";
      public const string Asin = "Asin";
      public const string Sqrt = "Sqrt";
    }
    /// <summary>
    /// ClrNetworkMembers and ClrPhysicalAddressMembers each hold a single Parse entry written
    /// together with its type.
    /// </summary>
    internal static class ClrNetworkMembers
    {
      public const string IPAddressParse = "IPAddress.Parse";
    }
    /// <summary>
    /// The date and string member entries are bare names with no type prefix.
    /// </summary>
    internal static class ClrDateMembers
    {
      public const string Ticks = "Ticks";
      public const string Today = "Today";
      public const string DayOfWeek = "DayOfWeek";
    }
    internal static class ClrStringMembers
    {
      public const string IsNullOrWhiteSpace = "IsNullOrWhiteSpace";
    }
    internal static class ClrPhysicalAddressMembers
    {
      public const string PhysicalAddressParse = "PhysicalAddress.Parse";
    }
    /// <summary>
    /// All six entries carry the "Dictionary." prefix, including GetItem and AddRange.
    /// </summary>
    internal static class ClrDictionaryMembers
    {
      public const string DictionaryCount = "Dictionary.Count";
      public const string DictionaryContainsKey = "Dictionary.ContainsKey";
      public const string DictionaryIsEmpty = "Dictionary.IsEmpty";
      public const string DictionaryContains = "Dictionary.Contains";
      public const string DictionaryGetItem = "Dictionary.GetItem";
      public const string DictionaryAddRange = "Dictionary.AddRange";
    }
  }
}
