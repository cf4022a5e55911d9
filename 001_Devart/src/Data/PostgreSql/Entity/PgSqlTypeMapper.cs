/*
 * Extension method that picks a PostgreSQL type OID for a type usage from its primitive kind and
 * its store type name.
 */
using System;
using System.Data.Metadata.Edm;
using Devart.Common.Entity;
using PrimitiveTypeKind = System.Data.Metadata.Edm.PrimitiveTypeKind;

namespace Devart.Data.PostgreSql.Entity
{
  internal static class PgSqlTypeMapper
  {
    internal static PgSqlTypeOid ToPgSqlType(this TypeUsage typeUsage)
    {
      PrimitiveTypeKind kind;
      // A type usage with no primitive kind throws rather than returning Unknown.
      if (!TypeUsageHelper.TryGetPrimitiveTypeKind(typeUsage, out kind))
      {
        throw new InvalidOperationException(string.Format("PgSqlEntityType detection failed: Unexpected TypeUsage: '{0}'.", typeUsage));
      }

      string typeName = typeUsage.EdmType.Name;
      // Only the String, DateTime and Time kinds are examined, and the name must match under its
      // own kind. The string switch is case-sensitive, so "VARCHAR", or "date" under the String
      // kind, falls through.
      switch (kind)
      {
        case PrimitiveTypeKind.String:
          switch (typeName)
          {
            case "varchar":
              return PgSqlTypeOid.BpChar;
            case "point":
              return PgSqlTypeOid.Tid;
            case "line":
              return PgSqlTypeOid.Path;
            case "lseg":
              return PgSqlTypeOid.Xid;
            case "box":
              return PgSqlTypeOid.Point;
            case "path":
              return PgSqlTypeOid.Cid;
            case "polygon":
              return PgSqlTypeOid.LSeg;
            case "circle":
              return PgSqlTypeOid.Oidvector;
            case "json":
              return PgSqlTypeOid.Json;
            case "jsonb":
              return PgSqlTypeOid.Jsonb;
          }
          break;
        case PrimitiveTypeKind.DateTime:
          switch (typeName)
          {
            case "date":
              return PgSqlTypeOid.Date;
            case "timestamp":
              return PgSqlTypeOid.Timestamp;
            case "timestamptz":
              return PgSqlTypeOid.TimestampTz;
          }
          break;
        case PrimitiveTypeKind.Time:
          switch (typeName)
          {
            case "interval":
              return PgSqlTypeOid.Interval;
            case "time":
              return PgSqlTypeOid.Time;
            case "timetz":
              return PgSqlTypeOid.TimeTz;
          }
          break;
      }
      // Every other kind or name, for example an Int32 usage, yields Unknown.
      return PgSqlTypeOid.Unknown;
    }
  }
}
