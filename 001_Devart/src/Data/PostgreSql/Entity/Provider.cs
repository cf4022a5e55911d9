/*
 * Declares PostgreSQL name constants and the type code enum used by the entity provider: server
 * and provider names with version labels, PgSqlTypeOid, and the lower-case store type names. The
 * command-tree rewriter stores PgSqlTypeOid members as int type hashes and reads them back.
 * Because the TypeNames entries are const, the rewriter's ResolveReturnType can use them as case
 * labels.
 */
using System;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// PostgreSqlServerName ("PostgreSQL") and PostgreSqlProviderName ("PostgreSql") differ only in
  /// letter case, so an ordinal comparison tells them apart and a case-insensitive one does not.
  /// </summary>
  internal static class ServerNames
  {
    internal const string PostgreSqlServerName = "PostgreSQL";
    internal const string AmazonRedshiftServerName = "Amazon Redshift";
    internal const string PostgreSqlProviderName = "PostgreSql";
    internal const string PostgreSql8Version = "PostgreSQL8";
    internal const string PostgreSql81Version = "PostgreSQL81";
    internal const string PostgreSql82Version = "PostgreSQL82";
    internal const string PostgreSql83Version = "PostgreSQL83";
  }

  /// <summary>
  /// Values are explicit and not contiguous. The rewriter casts a member to int when it fills a
  /// type hash and casts the hash back to this enum in IsUnicodeString. An int with no matching
  /// member still converts without error and simply equals no named member.
  /// </summary>
  internal enum PgSqlTypeOid
  {
    /// <summary>
    /// Zero, so it is also the enum's default value. The rewriter treats a String expression
    /// carrying it as JSON-like only while both of its UNION ALL and json flags are set.
    /// </summary>
    Unknown = 0,
    Bool = 1,
    ByteA = 2,
    Char = 3,
    Int8 = 16,
    Int2 = 17,
    Int4 = 20,
    Float4 = 21,
    Float8 = 23,
    Text = 25,
    Oid = 142,
    Tid = 600,
    Xid = 601,
    Cid = 602,
    Point = 603,
    LSeg = 604,
    Path = 628,
    Box = 650,
    Float4Array = 700,
    Polygon = 701,
    Oidvector = 718,
    Inet = 790,
    Cidr = 829,
    MacAddress = 774,
    Text2 = 869,
    VarCharArray = 1042,
    BpChar = 1043,
    Date = 1082,
    Time = 1083,
    Timestamp = 1114,
    TimestampTz = 1184,
    Interval = 1186,
    TimeTz = 1266,
    Regdictionary = 1560,
    Regconfig = 1562,
    Numeric = 1700,
    Uuid = 2950,
    Int4Range = 3904,
    Int8Range = 3906,
    NumRange = 3908,
    TsRange = 3910,
    TsTzRange = 3912,
    DateRange = 3926,
    /// <summary>
    /// RecordReturn, RefCursorReturn and RefCursor are the hashes ResolveReturnType assigns for the
    /// return-type names in TypeNames.
    /// </summary>
    RecordReturn = 4001,
    RefCursorReturn = 4002,
    RefCursor = 4003,
    /// <summary>
    /// Json and Jsonb are the two values for which the rewriter wraps string operands in a cast to
    /// Text, in comparisons, LIKE results and function arguments.
    /// </summary>
    Json = 4004,
    Jsonb = 4005,
    Money = 4006,
    Geometry = 8001,
    Geography = 8002
  }

  /// <summary>
  /// Lower-case store type names; several contain a space, such as "double precision" and
  /// "returning record".
  /// </summary>
  internal static class TypeNames
  {
    public const string SmallInt = "smallint";
    public const string Int = "int";
    public const string BigInt = "bigint";
    public const string DoublePrecision = "double precision";
    public const string Real = "real";
    public const string Float = "float";
    public const string Decimal = "decimal";
    public const string Numeric = "numeric";
    public const string Money = "money";
    public const string Serial = "serial";
    public const string BigSerial = "bigserial";
    public const string Char = "char";
    public const string VarChar = "varchar";
    public const string Bit = "bit";
    public const string VarBit = "varbit";
    public const string Text = "text";
    public const string CiText = "citext";
    public const string Xml = "xml";
    public const string ByteA = "bytea";
    public const string Timestamp = "timestamp";
    public const string TimestampTz = "timestamptz";
    public const string DateTimeOffset = "datetimeoffset";
    public const string Date = "date";
    public const string Time = "time";
    public const string TimeTz = "timetz";
    public const string Interval = "interval";
    public const string Boolean = "boolean";
    public const string Uuid = "uuid";
    public const string Enum = "enum";
    public const string UniqueIdentifier = "uniqueidentifier";
    public const string Point = "point";
    public const string Line = "line";
    public const string LSeg = "lseg";
    public const string Box = "box";
    public const string Path = "path";
    public const string Polygon = "polygon";
    public const string Circle = "circle";
    public const string Cidr = "cidr";
    public const string Inet = "inet";
    public const string MacAddress = "macaddr";
    public const string MacAddress8 = "macaddr8";
    public const string TsVector = "tsvector";
    public const string TsQuery = "tsquery";
    public const string HStore = "hstore";
    public const string SpatialGeometry = "spatial_geometry";
    public const string SpatialGeography = "spatial_geography";
    public const string Geometry = "geometry";
    public const string Json = "json";
    public const string Jsonb = "jsonb";
    public const string Byte = "byte";
    public const string SByte = "sbyte";
    public const string Record = "record";
    public const string RefCursor = "refcursor";
    public const string ReturningRecord = "returning record";
    public const string ReturningRefCursor = "returning refcursor";
  }
}
