namespace Devart.Common.Entity
{
  /// <summary>
  /// The primitive kind and the provider type code (PgSqlTypeOid for PostgreSQL) of a typed node;
  /// the SQL writer casts and the parameter builder types parameters by them.
  /// </summary>
  internal interface TypeFacetBase
  {
    PrimitiveTypeKind PrimitiveTypeKind { get; }

    int DatabaseSpecificType { get; }
  }
}
