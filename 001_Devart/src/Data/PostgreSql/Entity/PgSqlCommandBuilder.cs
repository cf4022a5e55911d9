/*
 * Writes constant values as PostgreSQL literal text for generated SQL, overriding the base
 * formatter where the dialect differs: booleans as true or false, dates, offsets and times inside
 * CASTs, strings with backslashes in escape-string form, binary data as bytea hex and Guids with a
 * uuid cast. A single shared instance is used because the constructor is private. The file also
 * builds the InvalidOperationException messages raised for unexpected expression kinds, tree
 * kinds, like types, primitive kinds and type usages.
 */
using System;
using System.Data.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data.Common;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// Formatter for literals in SQL-query
  /// </summary>
  internal class PostgreSqlLiteralFormatter : LiteralFormatterBase
  {
    /// <summary>
    /// The only instance, because the constructor is private; the formatter holds no per-instance
    /// state.
    /// </summary>
    internal static PostgreSqlLiteralFormatter Instance = new PostgreSqlLiteralFormatter();

    private PostgreSqlLiteralFormatter()
      : base()
    {
    }

    internal override string FormatBoolean(Object constant, int databaseType)
    {
      if ((bool)constant == false)
        return "false";
      return "true";
    }

    internal override string FormatDateTime(object constant, int databaseType)
    {
      StringBuilder builder = new StringBuilder(64);
      builder.Append("CAST(");

      DateTime dateConst = (DateTime)constant;
      // Milliseconds are written only when non-zero: 14:05:09.250 keeps ".250" while 14:05:09.000
      // has no fraction. Ticks below a millisecond are dropped either way.
      if (dateConst.Millisecond != 0)
        builder.Append(QuoteString(dateConst.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)));
      else
        builder.Append(QuoteString(dateConst.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));

      builder.Append(" AS TIMESTAMP)");

      return builder.ToString();
    }

    internal override string FormatDateTimeOffset(object constant, int databaseType)
    {
      StringBuilder builder = new StringBuilder(64);
      builder.Append("CAST(");

      DateTimeOffset dateConst = (DateTimeOffset)constant;
      // Three levels: seven fractional digits when the millisecond part is non-zero, seconds when
      // any time part is set, and otherwise the date alone. The offset is always appended as
      // +hh:mm via zzz, and a value whose only time is sub-millisecond ticks loses them.
      if (dateConst.Millisecond != 0)
        builder.Append(QuoteString(dateConst.ToString("yyyy-MM-dd HH:mm:ss.fffffff zzz", CultureInfo.InvariantCulture)));
      else if (dateConst.Hour != 0 || dateConst.Minute != 0 || dateConst.Second != 0)
        builder.Append(QuoteString(dateConst.ToString("yyyy-MM-dd HH:mm:ss zzz", CultureInfo.InvariantCulture)));
      else
        builder.Append(QuoteString(dateConst.ToString("yyyy-MM-dd zzz", CultureInfo.InvariantCulture)));

      builder.Append(" AS TIMESTAMP WITH TIME ZONE)");

      return builder.ToString();
    }

    internal override string FormatTime(object constant, int databaseType)
    {
      StringBuilder builder = new StringBuilder(64);
      builder.Append("CAST(");
      TimeSpan timeConst = (TimeSpan)constant;
      // Under one day the value is cast to TIME: 1 h 2 min 3.004 s gives '1:2:3.004', and only the
      // milliseconds are zero-padded. With days it becomes an INTERVAL: 2 days 3 h gives '2
      // 3:0:0.000'.
      if (timeConst.Days == 0)
      {
        builder.Append(QuoteString(string.Format("{0}:{1}:{2}.{3:D3}", timeConst.Hours, timeConst.Minutes, timeConst.Seconds, timeConst.Milliseconds)));
        builder.Append(" AS TIME)");
      }
      else
      {
        builder.Append(QuoteString(string.Format("{0} {1}:{2}:{3}.{4:D3}", timeConst.Days, timeConst.Hours, timeConst.Minutes, timeConst.Seconds, timeConst.Milliseconds)));
        builder.Append(" AS INTERVAL)");
      }
      return builder.ToString();
    }

    internal override string FormatString(object constant, int databaseType)
    {
      string value = base.FormatString(constant, databaseType);
      // When the quoted text holds a backslash, it is prefixed with E and every backslash is
      // doubled, so PostgreSQL's escape-string syntax reads each pair back as one backslash; text
      // without backslashes keeps the plain quoted form.
      if (value.Contains("\\"))
        value = "E" + value.Replace("\\", "\\\\");

      return value;
    }

    internal override string FormatBinary(object constant, int databaseType)
    {
      byte[] value = (byte[])constant;
      // Capacity covers the 6 fixed characters plus two hex digits per byte. The prefix is E'\\x
      // in SQL, which escape-string syntax reads as \x, the bytea hex marker; { 0x01, 0xAB } gives
      // E'\\x01AB'.
      StringBuilder builder = new StringBuilder(6 + value.Length * 2);
      builder.Append("E'\\\\x");
      builder.Append(ToHexString(value));
      builder.Append("'");
      return builder.ToString();
    }

    internal override string FormatGuid(object constant, int databaseType)
    {
      // The ::uuid cast makes the quoted text act as a uuid value rather than as text.
      return base.FormatGuid(constant, databaseType) + "::uuid";
    }
  }
}

namespace Devart.Common.Entity
{
  /// <summary>
  /// Each method returns the exception for its caller to throw; every one is an
  /// InvalidOperationException that names the unexpected value in its message.
  /// </summary>
  internal static class ExceptionFactory
  {
    internal static Exception CreateExpressionKindError(DbExpressionKind kind)
    {
      return new InvalidOperationException(string.Format("Unexpected expression kind '{0}'.", kind));
    }

    internal static Exception CreateCommandTreeKindError(DbCommandTreeKind kind)
    {
      return new InvalidOperationException(string.Format("Unexpected command tree kind '{0}'.", kind));
    }

    internal static Exception CreateLikeTypeError(LikeType type)
    {
      return new InvalidOperationException(string.Format("Unexpected like type '{0}'.", type));
    }

    internal static Exception CreatePrimitiveTypeError(PrimitiveTypeKind kind)
    {
      return new InvalidOperationException(string.Format("Unexpected primitive type kind '{0}'.", kind));
    }

    internal static Exception CreateTypeUsageError(TypeFacetBase type)
    {
      return new InvalidOperationException(string.Format("Unexpected type usage: PrimitiveTypeKind '{0}', DatabaseSpecificType: '{1}'.",
                                                         type.PrimitiveTypeKind, type.DatabaseSpecificType));
    }
  }
}
