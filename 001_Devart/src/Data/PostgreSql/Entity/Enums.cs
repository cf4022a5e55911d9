namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// Kind of server the provider talks to; Undefined is 0, the default value.
  /// </summary>
  internal enum PgSqlServerType
  {
    Undefined = 0,
    PostgreSql = 1,
    AmazonRedshift = 2,
  }

  /// <summary>
  /// Specifies index type.
  /// </summary>
  public enum PgSqlIndexType
  {
    /// <summary>
    /// Default index type.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Btree index type is used for equality and range clause (to build a balanced tree structure).
    /// Can be used by queries that involve range comparison.
    /// </summary>
    Btree = 1,

    /// <summary>
    /// Hash index type is used for equality clause (takes a search key range and computes a hash value for it).
    /// Should be used for equality cases only.
    /// </summary>
    Hash = 2,

    /// <summary>
    /// Gist index type can be used to represent non-traditional data types (e.g. geometric data type).
    /// </summary>
    Gist = 3,

    /// <summary>
    /// Gin is an index type which is sort of like Gist, but with some subtle differences.
    /// </summary>
    Gin = 4
  }
}
