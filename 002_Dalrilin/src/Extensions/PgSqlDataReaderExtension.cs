/*
 * Reads values from Devart's PostgreSQL data reader. Database NULL is mapped to default(T), and
 * PostGIS binary geometry columns are decoded into NetTopologySuite geometries. The geometry
 * factory and reader are static and shared by every call.
 */
using Devart.Data.PostgreSql;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Dalrilin.Extensions
{
    public static class PgSqlDataReaderExtension
    {
        private static readonly GeometryFactory Factory = new GeometryFactory();

        private static readonly PostGisReader PostGisReader = new PostGisReader(Factory);

        public static T GetNullableValue<T>(this PgSqlDataReader reader, string columnName)
        {
            // A NULL in a non-nullable value type reads as zero, the same as a stored 0, unless T
            // is nullable. The cast is an unboxing, so T must match the value's runtime type
            // exactly.
            return reader.IsDBNull(columnName) ? default(T) : (T)reader[columnName];
        }

        public static T GetNullableValue<T>(this PgSqlDataReader reader, int ordinal)
        {
            return reader.IsDBNull(ordinal) ? default(T) : (T)reader.GetValue(ordinal);
        }

        public static IGeometry GetGeometry(this PgSqlDataReader reader, string columnName)
        {
            var raw = reader.GetNullableValue<byte[]>(columnName);
            // A NULL column gives a null geometry instead of an error.
            return raw != null ? PostGisReader.Read(raw) : null;
        }
    }
}
