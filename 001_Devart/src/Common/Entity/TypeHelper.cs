/*
 * Maps CLR types to EDM primitive type kinds and back, and classifies types as integer or numeric.
 * Each check first strips a Nullable<T> wrapper, so int? is treated as int.
 */
using System;
using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
  internal static class TypeHelper
  {
    public static Type GetNonNullableType(Type type0)
    {
      Type result = Nullable.GetUnderlyingType(type0);
      if (result != null)
        return result;
      return type0;
    }

    /// <summary>
    /// Type.GetTypeCode reports an enum by its underlying type, so an int-based enum counts as
    /// Int32 in the checks below.
    /// </summary>
    public static TypeCode GetTypeCode(Type type0)
    {
      return (Type.GetTypeCode(type0));
    }

    /// <summary>
    /// Covers the eight signed and unsigned integer widths; Char and Boolean are not counted.
    /// </summary>
    public static bool IsIntegerType(Type type0)
    {
      TypeCode tc = GetTypeCode(GetNonNullableType(type0));

      switch (tc)
      {
        case TypeCode.SByte:
        case TypeCode.Byte:
        case TypeCode.Int16:
        case TypeCode.UInt16:
        case TypeCode.Int32:
        case TypeCode.UInt32:
        case TypeCode.Int64:
        case TypeCode.UInt64:
          return true;
      }
      return false;
    }

    /// <summary>
    /// Covers the integer codes plus Single, Double and Decimal.
    /// </summary>
    public static bool IsNumericType(Type type0)
    {
      TypeCode tc = GetTypeCode(GetNonNullableType(type0));
      switch (tc)
      {
        case TypeCode.SByte:
        case TypeCode.Byte:
        case TypeCode.Int16:
        case TypeCode.UInt16:
        case TypeCode.Int32:
        case TypeCode.UInt32:
        case TypeCode.Int64:
        case TypeCode.UInt64:
        case TypeCode.Single:
        case TypeCode.Double:
        case TypeCode.Decimal:
          return true;
      }

      return false;
    }


    public static PrimitiveTypeKind GetPrimitiveTypeKind(Type type0)
    {
      type0 = GetNonNullableType(type0);

      // Types with their own TypeCode are matched here. TimeSpan, DateTimeOffset, Guid and byte[]
      // report TypeCode.Object and fall through to the identity checks below.
      switch (Type.GetTypeCode(type0))
      {
        case TypeCode.String:
          return PrimitiveTypeKind.String;
        case TypeCode.SByte:
          return PrimitiveTypeKind.SByte;
        case TypeCode.Byte:
          return PrimitiveTypeKind.Byte;
        case TypeCode.Int16:
          return PrimitiveTypeKind.Int16;
        case TypeCode.Int32:
          return PrimitiveTypeKind.Int32;
        case TypeCode.Int64:
          return PrimitiveTypeKind.Int64;
        case TypeCode.Single:
          return PrimitiveTypeKind.Single;
        case TypeCode.Double:
          return PrimitiveTypeKind.Double;
        case TypeCode.Decimal:
          return PrimitiveTypeKind.Decimal;
        case TypeCode.DateTime:
          return PrimitiveTypeKind.DateTime;
        case TypeCode.Boolean:
          return PrimitiveTypeKind.Boolean;
        // Char has no kind of its own and becomes String, so GetClrType on the result yields
        // string, not char.
        case TypeCode.Char:

          return PrimitiveTypeKind.String;
      }

      if (type0 == typeof(TimeSpan))
        return PrimitiveTypeKind.Time;

      if (type0 == typeof(DateTimeOffset))
        return PrimitiveTypeKind.DateTimeOffset;

      if (type0 == typeof(Guid))
        return PrimitiveTypeKind.Guid;

      if (type0 == typeof(byte[]))
        return PrimitiveTypeKind.Binary;

      // UInt16, UInt32, UInt64 and any unlisted type end here with the enum's zero value.
      return default(PrimitiveTypeKind);
    }

    /// <summary>
    /// Inverse mapping for the listed kinds. For example, int? goes to Int32 above and back to int
    /// here, while a kind not listed throws from ExceptionFactory.
    /// </summary>
    public static Type GetClrType(PrimitiveTypeKind kind_0)
    {
      switch (kind_0)
      {
        case PrimitiveTypeKind.String:
          return typeof(string);
        case PrimitiveTypeKind.Int32:
          return typeof(int);
        case PrimitiveTypeKind.Int64:
          return typeof(long);
        case PrimitiveTypeKind.Double:
          return typeof(double);
        case PrimitiveTypeKind.Decimal:
          return typeof(decimal);
        case PrimitiveTypeKind.DateTime:
          return typeof(DateTime);
        case PrimitiveTypeKind.Int16:
          return typeof(short);
        case PrimitiveTypeKind.SByte:
          return typeof(SByte);
        case PrimitiveTypeKind.Byte:
          return typeof(byte);
        case PrimitiveTypeKind.Single:
          return typeof(float);
        case PrimitiveTypeKind.DateTimeOffset:
          return typeof(DateTimeOffset);
        case PrimitiveTypeKind.Time:
          return typeof(TimeSpan);
        case PrimitiveTypeKind.Binary:
          return typeof(byte[]);
        case PrimitiveTypeKind.Boolean:
          return typeof(bool);
        case PrimitiveTypeKind.Guid:
          return typeof(Guid);

      }
      throw ExceptionFactory.CreatePrimitiveTypeError(kind_0);
    }
  }
}
