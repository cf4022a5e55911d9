/*
 * Exposes PostgreSQL aggregates (avg, count, bit_and, bit_or, bool_and, bool_or, every, max, min,
 * sum, and the standard deviation and variance family) as static CLR methods that LINQ to Entities
 * queries can call. Each public method carries an EdmFunction attribute that names the store
 * function. Inside a query, that attribute drives translation to SQL and the body does not run.
 * When called directly, each public method tests its argument against ObjectQuery of its own
 * return type and throws the exception built by CreateNotSupportedException if the test fails.
 * Otherwise it asks that query's provider to execute a call to the same method. No state is
 * shared; overloads differ only in element and return types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq.Expressions;
using System.Reflection;
using System.Data.Metadata.Edm;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// This class exposes CLR methods for PostgreSQL aggregate functions.
  /// </summary>
  public class PgSqlAggregateFunctions
  {
    #region Avg
    /// <summary>
    /// The attribute pairs this CLR signature with the store function avg in the namespace given as
    /// the first argument. In a LINQ to Entities query, the overload the compiler picks for the
    /// lambda's element type decides which signature is matched, so Int16 columns bind here and
    /// Int32 columns bind to the Int32 overload below.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Int16? Avg(IEnumerable<Int16> arg)
    {
      // The as operator yields null instead of throwing when the runtime type differs. A null
      // argument also yields null, so a null sequence ends in the NotSupportedException below
      // rather than an ArgumentNullException.
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      // Any argument that is not exactly an ObjectQuery of the return type takes this branch,
      // including plain arrays, lists and LINQ to Objects sequences.
      if (aq == null)
      {
        // The helper returns the exception instead of throwing it. Writing throw here lets the
        // compiler see that this path leaves the method, so no return value is needed after the
        // if.
        throw CreateNotSupportedException();
      }
      // Builds a MethodCallExpression whose method is this very overload and whose single argument
      // is the incoming sequence wrapped as a constant node. The provider then executes that tree
      // as a scalar query. GetCurrentMethod returns MethodBase, but inside a static method it is a
      // MethodInfo, so the cast succeeds and satisfies Expression.Call. Provider is reached
      // through the IQueryable interface cast.
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// The nullable overload binds when the projected column is Int16?. PostgreSQL aggregates skip
    /// NULL inputs, so rows holding NULL do not count toward the average.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Int16? Avg(IEnumerable<Int16?> arg)
    {
      // The type test matches the non-nullable overload above, because both use the return type
      // Int16? rather than the element type.
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Same pattern widened to Int32. The declared result keeps the input width, Int32?, and is
    /// null when the store returns NULL, which PostgreSQL does for avg over zero rows.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Int32? Avg(IEnumerable<Int32> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      // Execute is typed with the nullable result, so a NULL from the store reaches the caller as
      // null instead of causing a conversion failure.
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Int32? Avg(IEnumerable<Int32?> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int64 overload. Its declared result, Int64?, follows the same rule as the narrower integer
    /// overloads: the result type mirrors the input type.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Int64? Avg(IEnumerable<Int64> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Int64? Avg(IEnumerable<Int64?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Single overload. Floating inputs keep their CLR width in the declared result, here Single?.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Single? Avg(IEnumerable<Single> arg)
    {
      ObjectQuery<Single?> aq = arg as ObjectQuery<Single?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Single?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Single? Avg(IEnumerable<Single?> arg)
    {
      ObjectQuery<Single?> aq = arg as ObjectQuery<Single?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Single?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Double overload; the declared result is Double?.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Double? Avg(IEnumerable<Double> arg)
    {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Nullable Double overload. NULL rows are ignored by the store aggregate, so averaging 2.0,
    /// NULL and 4.0 gives 3.0, not 2.0.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Double? Avg(IEnumerable<Double?> arg)
    {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }
    
    /// <summary>
    /// Decimal overload, for numeric columns; the declared result is Decimal?.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Decimal? Avg(IEnumerable<Decimal> arg)
    {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static Decimal? Avg(IEnumerable<Decimal?> arg)
    {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// String overload. It returns a plain String because a reference type already allows null, so
    /// no Nullable wrapper is used.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "avg")]
    public static String Avg(IEnumerable<String> arg)
    {
      // For String, the cast target is ObjectQuery<String>, the same shape as the argument's
      // element type.
      ObjectQuery<String> aq = arg as ObjectQuery<String>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      // The extra parentheses around GetCurrentMethod change nothing; the resulting call node is
      // built the same way as in the numeric overloads.
      return ((IQueryable)aq).Provider.Execute<String>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }
#endregion

    #region Count
    /// <summary>
    /// Every count overload declares Int64? whatever the element type, matching PostgreSQL's bigint
    /// result for count. Only the overload's parameter type varies, so that any column type in the
    /// query finds a match.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Int16> arg)
    {
      // The type test uses the result type Int64?, as every method in this class does, not the
      // element type of the argument.
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// On a nullable column, count counts only non-NULL values. For rows 5, NULL, 7 the result is
    /// 2. PostgreSQL returns 0 rather than NULL for count over zero rows.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Int16?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int32 element overload. The result stays Int64?, so a count above Int32.MaxValue still fits.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Int32> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Int32?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Int64> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Int64?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Decimal element overload. Counting ignores the values themselves, so only the element type
    /// matters for overload selection.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Decimal> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Decimal?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Double element overload of count.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Double> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Double?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Single element overload of count.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Single> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<Single?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// String element overload of count. Empty strings are counted, because only NULL is skipped.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<String> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }

    /// <summary>
    /// DateTime element overload. It lets count be applied to timestamp columns.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<DateTime> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }

    /// <summary>
    /// Nullable DateTime overload. Rows with a NULL timestamp are left out of the count.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "count")]
    public static Int64? Count(IEnumerable<DateTime?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      // Execute is typed Int64? even though count never yields NULL in PostgreSQL. The nullable
      // type keeps the signature uniform with the other overloads.
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }
#endregion

    #region BitAnd
    /// <summary>
    /// Maps to bit_and, the bitwise AND across all rows. For values 12 (binary 1100) and 10 (binary
    /// 1010) the result is 8 (binary 1000). The declared result keeps the input width, Int16?.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_and")]
    public static Int16? BitAnd(IEnumerable<Int16> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Nullable overload; NULL rows are skipped. Over zero rows, or over rows that are all NULL,
    /// PostgreSQL returns NULL, which arrives here as null.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_and")]
    public static Int16? BitAnd(IEnumerable<Int16?> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int32 overload of bit_and; the result type is Int32?.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_and")]
    public static Int32? BitAnd(IEnumerable<Int32> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "bit_and")]
    public static Int32? BitAnd(IEnumerable<Int32?> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int64 overload of bit_and; the result type is Int64?.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_and")]
    public static Int64? BitAnd(IEnumerable<Int64> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "bit_and")]
    public static Int64? BitAnd(IEnumerable<Int64?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// String overload of bit_and. It returns a String, so the store result comes back as text
    /// rather than as a CLR integer.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_and")]
    public static String BitAnd(IEnumerable<String> arg)
    {
      ObjectQuery<String> aq = arg as ObjectQuery<String>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<String>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }
#endregion

    #region BitOr
    /// <summary>
    /// Maps to bit_or, the bitwise OR across rows. For 12 (1100) and 10 (1010) it yields 14 (1110).
    /// Input width is preserved in the result, Int16?.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_or")]
    public static Int16? BitOr(IEnumerable<Int16> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Nullable Int16 overload of bit_or; NULL inputs do not contribute bits.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_or")]
    public static Int16? BitOr(IEnumerable<Int16?> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int32 overload of bit_or.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_or")]
    public static Int32? BitOr(IEnumerable<Int32> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "bit_or")]
    public static Int32? BitOr(IEnumerable<Int32?> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int64 overload of bit_or.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_or")]
    public static Int64? BitOr(IEnumerable<Int64> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "bit_or")]
    public static Int64? BitOr(IEnumerable<Int64?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// String overload of bit_or. Its cast target and Execute type are both String, unlike the
    /// nullable value-type overloads.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bit_or")]
    public static String BitOr(IEnumerable<String> arg)
    {
      ObjectQuery<String> aq = arg as ObjectQuery<String>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<String>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }
#endregion

    #region BoolAnd
    /// <summary>
    /// Maps to bool_and, which is true only when every non-NULL input is true. For true, true,
    /// false it gives false.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bool_and")]
    public static Boolean? BoolAnd(IEnumerable<Boolean> arg)
    {
      ObjectQuery<Boolean?> aq = arg as ObjectQuery<Boolean?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Boolean?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Nullable Boolean overload. A NULL row is skipped, so true, NULL, true gives true. Zero rows
    /// give NULL, returned as null.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bool_and")]
    public static Boolean? BoolAnd(IEnumerable<Boolean?> arg)
    {
      ObjectQuery<Boolean?> aq = arg as ObjectQuery<Boolean?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Boolean?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }
    #endregion

    #region BoolOr
    /// <summary>
    /// Maps to bool_or, which is true when at least one non-NULL input is true. For false, false,
    /// true it gives true.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bool_or")]
    public static Boolean? BoolOr(IEnumerable<Boolean> arg)
    {
      ObjectQuery<Boolean?> aq = arg as ObjectQuery<Boolean?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Boolean?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Nullable overload of bool_or. Rows that are all NULL produce NULL, surfaced as null through
    /// the Boolean? result.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "bool_or")]
    public static Boolean? BoolOr(IEnumerable<Boolean?> arg)
    {
      ObjectQuery<Boolean?> aq = arg as ObjectQuery<Boolean?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Boolean?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }
    #endregion

    #region Every
    /// <summary>
    /// Maps to every, which PostgreSQL defines as the standard-SQL spelling of bool_and. It returns
    /// the same results as BoolAnd, but the generated SQL names a different function.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "every")]
    public static Boolean? Every(IEnumerable<Boolean> arg)
    {
      ObjectQuery<Boolean?> aq = arg as ObjectQuery<Boolean?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Boolean?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Nullable overload of every; NULL inputs are ignored, as with bool_and.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "every")]
    public static Boolean? Every(IEnumerable<Boolean?> arg)
    {
      ObjectQuery<Boolean?> aq = arg as ObjectQuery<Boolean?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Boolean?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }
    #endregion

    #region Max
    /// <summary>
    /// Maps to max. The declared result keeps the input type, so a smallint column yields Int16?.
    /// Over zero rows the store returns NULL, which comes back as null.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Int16? Max(IEnumerable<Int16> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Int16? Max(IEnumerable<Int16?> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int32 overload of max.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Int32? Max(IEnumerable<Int32> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Int32? Max(IEnumerable<Int32?> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int64 overload of max.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Int64? Max(IEnumerable<Int64> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Int64? Max(IEnumerable<Int64?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Decimal overload of max, for numeric columns.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Decimal? Max(IEnumerable<Decimal> arg)
    {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Decimal? Max(IEnumerable<Decimal?> arg)
    {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Double overload of max.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Double? Max(IEnumerable<Double> arg)
    {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Double? Max(IEnumerable<Double?> arg)
    {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Single overload of max.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Single? Max(IEnumerable<Single> arg)
    {
      ObjectQuery<Single?> aq = arg as ObjectQuery<Single?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Single?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static Single? Max(IEnumerable<Single?> arg)
    {
      ObjectQuery<Single?> aq = arg as ObjectQuery<Single?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Single?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// DateTime overload. It yields the latest timestamp, or null when no rows are present.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static DateTime? Max(IEnumerable<DateTime> arg)
    {
      ObjectQuery<DateTime?> aq = arg as ObjectQuery<DateTime?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<DateTime?>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static DateTime? Max(IEnumerable<DateTime?> arg)
    {
      ObjectQuery<DateTime?> aq = arg as ObjectQuery<DateTime?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<DateTime?>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }

    /// <summary>
    /// String overload. Ordering follows the database collation, not .NET string comparison, so the
    /// result can differ from Enumerable.Max over the same values in memory.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "max")]
    public static String Max(IEnumerable<String> arg)
    {
      ObjectQuery<String> aq = arg as ObjectQuery<String>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<String>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }
    #endregion

    #region Min
    /// <summary>
    /// Maps to min, the mirror of Max above, with the same type-preserving results and the same
    /// null result over zero rows.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Int16? Min(IEnumerable<Int16> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Int16? Min(IEnumerable<Int16?> arg)
    {
      ObjectQuery<Int16?> aq = arg as ObjectQuery<Int16?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int16?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int32 overload of min.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Int32? Min(IEnumerable<Int32> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Int32? Min(IEnumerable<Int32?> arg)
    {
      ObjectQuery<Int32?> aq = arg as ObjectQuery<Int32?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int32?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Int64 overload of min.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Int64? Min(IEnumerable<Int64> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Int64? Min(IEnumerable<Int64?> arg)
    {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Decimal overload of min.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Decimal? Min(IEnumerable<Decimal> arg)
    {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Decimal? Min(IEnumerable<Decimal?> arg)
    {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Double overload of min.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Double? Min(IEnumerable<Double> arg)
    {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Double? Min(IEnumerable<Double?> arg)
    {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    /// <summary>
    /// Single overload of min.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Single? Min(IEnumerable<Single> arg)
    {
      ObjectQuery<Single?> aq = arg as ObjectQuery<Single?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Single?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static Single? Min(IEnumerable<Single?> arg)
    {
      ObjectQuery<Single?> aq = arg as ObjectQuery<Single?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<Single?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
    }


    /// <summary>
    /// DateTime overload; yields the earliest timestamp.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static DateTime? Min(IEnumerable<DateTime> arg)
    {
      ObjectQuery<DateTime?> aq = arg as ObjectQuery<DateTime?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<DateTime?>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }

    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static DateTime? Min(IEnumerable<DateTime?> arg)
    {
      ObjectQuery<DateTime?> aq = arg as ObjectQuery<DateTime?>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<DateTime?>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }

    /// <summary>
    /// String overload of min. Its ordering is the database collation, as with Max.
    /// </summary>
    [EdmFunction("Devart.Data.PostgreSql", "min")]
    public static String Min(IEnumerable<String> arg)
    {
      ObjectQuery<String> aq = arg as ObjectQuery<String>;
      if (aq == null)
      {
        throw CreateNotSupportedException();
      }
      return ((IQueryable)aq).Provider.Execute<String>
          (Expression.Call(((MethodInfo)(MethodInfo.GetCurrentMethod())), Expression.Constant(arg)));
    }
      #endregion

    #region Sum
      /// <summary>
      /// Maps to sum. Int16 and Int32 inputs declare Int64?, so totals can exceed the input range.
      /// For example, 2,000,000,000 + 2,000,000,000 = 4,000,000,000 overflows Int32 but fits in
      /// Int64.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Int64? Sum(IEnumerable<Int16> arg)
      {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Nullable Int16 overload. NULL rows are skipped, and a sum over zero rows is NULL in
      /// PostgreSQL, not 0.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Int64? Sum(IEnumerable<Int16?> arg)
      {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int32 overload of sum; it is widened to Int64? as described for the Int16 case.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Int64? Sum(IEnumerable<Int32> arg)
      {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Nullable Int32 overload of sum.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Int64? Sum(IEnumerable<Int32?> arg)
      {
      ObjectQuery<Int64?> aq = arg as ObjectQuery<Int64?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Int64?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Double overload of sum. It declares Decimal? as the result, and both the cast target and
      /// the Execute type follow that declaration.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Decimal? Sum(IEnumerable<Double> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Nullable Double overload of sum, with the same Decimal? result.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Decimal? Sum(IEnumerable<Double?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Single overload of sum; the declared result is Decimal?, as for Double.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Decimal? Sum(IEnumerable<Single> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Decimal? Sum(IEnumerable<Single?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Decimal overload of sum, where input and declared result types coincide.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Decimal? Sum(IEnumerable<Decimal> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Nullable Decimal overload of sum.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "sum")]
      public static Decimal? Sum(IEnumerable<Decimal?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }
      #endregion

    #region Stddev
      /// <summary>
      /// Maps to stddev, which PostgreSQL defines as an alias of stddev_samp. Integer inputs
      /// declare Decimal?. For 2, 4, 4, 4, 5, 5, 7, 9 the mean is 5, the squared deviations sum to
      /// 32, and the result is sqrt(32/7), about 2.138.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Int16> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Nullable Int16 overload. With fewer than two non-NULL rows the sample standard deviation
      /// is NULL, returned as null.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Int16?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int32 overload of stddev; the result is Decimal?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Int32> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Int32?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int64 overload of stddev; the result is Decimal?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Int64> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Int64?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Decimal overload of stddev.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Decimal> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Decimal? Stddev(IEnumerable<Decimal?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Floating overloads switch to Double? results. Double input maps to Double? output.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Double? Stddev(IEnumerable<Double> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Double? Stddev(IEnumerable<Double?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Single input also declares Double?, so the cast target is ObjectQuery&lt;Double?&gt;, not
      /// ObjectQuery&lt;Single?&gt;.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Double? Stddev(IEnumerable<Single> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev")]
      public static Double? Stddev(IEnumerable<Single?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Maps to stddev_pop, which divides by n instead of n - 1. For 2, 4, 4, 4, 5, 5, 7, 9 this
      /// gives sqrt(32/8) = 2. A single row gives 0, and zero rows give NULL.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Int16> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Int16?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int32 overload of stddev_pop; the result is Decimal?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Int32> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Int32?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int64 overload of stddev_pop.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Int64> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Int64?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Decimal overload of stddev_pop.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Decimal> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Decimal? StddevPop(IEnumerable<Decimal?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Double overload of stddev_pop; the result is Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Double? StddevPop(IEnumerable<Double> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Double? StddevPop(IEnumerable<Double?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Single overload of stddev_pop; the result is widened to Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Double? StddevPop(IEnumerable<Single> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_pop")]
      public static Double? StddevPop(IEnumerable<Single?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Maps to stddev_samp, which divides by n - 1. It matches Stddev numerically but emits the
      /// explicit function name in the generated SQL.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Int16> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Int16?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int32 overload of stddev_samp.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Int32> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Int32?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int64 overload of stddev_samp.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Int64> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Int64?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Decimal overload of stddev_samp.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Decimal> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Decimal? StddevSamp(IEnumerable<Decimal?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Double overload of stddev_samp; the result is Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Double? StddevSamp(IEnumerable<Double> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Double? StddevSamp(IEnumerable<Double?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Single overload of stddev_samp, widened to Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Double? StddevSamp(IEnumerable<Single> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "stddev_samp")]
    public static Double? StddevSamp(IEnumerable<Single?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }
      #endregion

    #region Variance
      /// <summary>
      /// Maps to variance, which PostgreSQL defines as an alias of var_samp, the squared sample
      /// deviation. For 2, 4, 4, 4, 5, 5, 7, 9 it gives 32/7, about 4.571. Integer inputs declare
      /// Decimal?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Int16> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Int16?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int32 overload of variance.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Int32> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Int32?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int64 overload of variance.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Int64> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Int64?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Decimal overload of variance.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Decimal> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Decimal? Variance(IEnumerable<Decimal?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Double overload of variance; the result is Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Double? Variance(IEnumerable<Double> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Double? Variance(IEnumerable<Double?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Single overload of variance, widened to Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Double? Variance(IEnumerable<Single> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "variance")]
      public static Double? Variance(IEnumerable<Single?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Maps to var_pop, which divides the squared deviations by n. The same eight sample values
      /// give 32/8 = 4, the square of the StddevPop result.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Int16> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Int16?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int32 overload of var_pop.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Int32> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Int32?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int64 overload of var_pop.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Int64> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Int64?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Decimal overload of var_pop.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Decimal> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Decimal? VarPop(IEnumerable<Decimal?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Double overload of var_pop; the result is Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Double? VarPop(IEnumerable<Double> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Double? VarPop(IEnumerable<Double?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Single overload of var_pop, widened to Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Double? VarPop(IEnumerable<Single> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_pop")]
      public static Double? VarPop(IEnumerable<Single?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Maps to var_samp, the explicit name for what Variance maps to. It is NULL for fewer than
      /// two non-NULL rows.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Int16> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Int16?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int32 overload of var_samp.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Int32> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Int32?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Int64 overload of var_samp.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Int64> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Int64?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Decimal overload of var_samp.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Decimal> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Decimal? VarSamp(IEnumerable<Decimal?> arg)
      {
      ObjectQuery<Decimal?> aq = arg as ObjectQuery<Decimal?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Decimal?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Double overload of var_samp; the result is Double?.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Double? VarSamp(IEnumerable<Double> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Double? VarSamp(IEnumerable<Double?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      /// <summary>
      /// Single overload of var_samp, widened to Double?. This is the last aggregate before the
      /// shared exception factory.
      /// </summary>
      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Double? VarSamp(IEnumerable<Single> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }

      [EdmFunction("Devart.Data.PostgreSql", "var_samp")]
    public static Double? VarSamp(IEnumerable<Single?> arg)
      {
      ObjectQuery<Double?> aq = arg as ObjectQuery<Double?>;
      if (aq == null)
        {
            throw CreateNotSupportedException();
        }
      return ((IQueryable)aq).Provider.Execute<Double?>
          (Expression.Call(((MethodInfo)MethodInfo.GetCurrentMethod()), Expression.Constant(arg)));
      }
      #endregion

    /// <summary>
    /// Builds, but does not throw, the single exception type every public method raises when its
    /// argument fails the ObjectQuery test. Keeping it in one place gives all overloads the same
    /// message.
    /// </summary>
    private static NotSupportedException CreateNotSupportedException()
    {
      // The message tells callers to use these methods only inside LINQ to Entities queries, where
      // the EdmFunction mapping applies.
      return new NotSupportedException("This function can only be invoked from LINQ to Entities.");
    }
    }
}
