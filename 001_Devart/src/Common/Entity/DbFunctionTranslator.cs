using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Writes a function call: a translator registered for the name, then a simple renamed call,
  /// then a pass-through call by its own name.
  /// </summary>
  internal delegate IExpressionVisitorHandler FunctionTranslatorDelegate(SqlContext visitor, FunctionExpressionInfo e);

  /// <summary>
  /// Maps canonical (Edm) and store function names to SQL. Subclasses give the tables: translators
  /// for canonical functions, translators for the provider's own operators, simple renames,
  /// aggregate names, names passed through as they are and names left out.
  /// </summary>
  internal abstract class DbFunctionTranslator
  {
    private SqlContext owner;

    protected DbFunctionTranslator(SqlContext owner)
    {
      this.owner = owner;
    }

    protected abstract Dictionary<string, string> GetSimpleFunctionNames();
    protected abstract Dictionary<string, FunctionTranslatorDelegate> GetFunctionTranslators();
    protected abstract Dictionary<string, FunctionTranslatorDelegate> GetOperatorTranslators();
    protected abstract Dictionary<string, string> GetConstantNames();
    protected abstract List<string> GetPassThroughNames();
    protected abstract List<string> GetIgnoredNames();

    /// <summary>
    /// Canonical functions (namespace Edm) go through the translator and rename tables; store
    /// functions through the operator table, else they are called by their own name.
    /// </summary>
    internal IExpressionVisitorHandler Translate(FunctionExpressionInfo e, bool isCanonical)
    {
      string name = e.FunctionName();
      FunctionTranslatorDelegate translator;
      string sqlName;
      if (isCanonical)
      {
        if (GetFunctionTranslators().TryGetValue(name, out translator))
          return translator(owner, e);
        if (GetSimpleFunctionNames().TryGetValue(name, out sqlName))
          return CreateSimpleFunctionCall(owner, e, sqlName);
        if (GetConstantNames().TryGetValue(name, out sqlName))
          return CreateSimpleFunctionCall(owner, e, sqlName);
        if (GetIgnoredNames().Contains(name) && e.Arguments().Count == 1)
          return e.Arguments()[0].Accept(owner);
        return CreateSimpleFunctionCall(owner, e, name);
      }
      if (GetOperatorTranslators().TryGetValue(name, out translator))
        return translator(owner, e);
      if (GetConstantNames().TryGetValue(name, out sqlName))
        return CreateSimpleFunctionCall(owner, e, sqlName);
      return CreateSimpleFunctionCall(owner, e, name);
    }

    /// <summary>
    /// Aggregates: the canonical name mapped by the constant table (BigCount to count, StDev to
    /// stddev_samp, ...), else the name in lower case.
    /// </summary>
    internal string GetAggregateName(string name)
    {
      string sqlName;
      if (GetConstantNames().TryGetValue(name, out sqlName))
        return sqlName;
      return name.ToLowerInvariant();
    }

    internal static SqlFragmentBuilder CreateBuilder(SqlContext visitor)
    {
      return visitor.NewSqlFragment();
    }

    internal static void AppendExpression(DbExpression expression, SqlContext visitor, SqlFragmentBuilder builder)
    {
      builder.AppendFragment(expression.Accept(visitor));
    }

    internal static void CheckArgumentCount(FunctionExpressionInfo e, params int[] counts)
    {
      foreach (int count in counts)
      {
        if (e.Arguments().Count == count)
          return;
      }
      throw new ArgumentException(string.Format("Unexpected number of arguments ({0}) of function '{1}'.", e.Arguments().Count, e.FunctionName()));
    }

    /// <summary>
    /// name(arg, arg, ...) with all the arguments; when argument counts are given, the call must
    /// have one of them.
    /// </summary>
    internal static IExpressionVisitorHandler CreateFunctionCall(SqlContext visitor, FunctionExpressionInfo e, string name, params int[] argumentCounts)
    {
      if (argumentCounts != null && argumentCounts.Length > 0)
        CheckArgumentCount(e, argumentCounts);
      SqlFragmentBuilder result = CreateBuilder(visitor);
      result.AppendFragment(name);
      result.AppendFragment("(");
      for (int i = 0; i < e.Arguments().Count; i++)
      {
        if (i > 0)
          result.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
        AppendExpression(e.Arguments()[i], visitor, result);
      }
      result.AppendFragment(")");
      return result;
    }

    internal static IExpressionVisitorHandler CreateSimpleFunctionCall(SqlContext visitor, FunctionExpressionInfo e, string name)
    {
      return CreateFunctionCall(visitor, e, name);
    }

    /// <summary>
    /// Writes one constant part of a date/time literal; the first part opens the quote and the
    /// last closes it, and the caller writes the separators between them.
    /// </summary>
    internal static void AppendDateTimePart(DbExpression part, SqlFragmentBuilder builder, SqlContext visitor, FunctionExpressionInfo e, bool isFirst, bool isLast)
    {
      object value;
      if (!part.Unwrap().TryGetConstantValue(out value))
        throw new NotSupportedException(string.Format("The arguments of function '{0}' must be constants.", e.FunctionName()));
      if (isFirst)
        builder.AppendFragment("'");
      builder.AppendFragment(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
      if (isLast)
        builder.AppendFragment("'");
    }

    internal static IExpressionVisitorHandler CreateLikeOperator(SqlContext visitor, FunctionExpressionInfo e)
    {
      return CreateLike(visitor, e, " LIKE ");
    }

    internal static IExpressionVisitorHandler CreateILikeOperator(SqlContext visitor, FunctionExpressionInfo e)
    {
      return CreateLike(visitor, e, " ILIKE ");
    }

    private static IExpressionVisitorHandler CreateLike(SqlContext visitor, FunctionExpressionInfo e, string op)
    {
      CheckArgumentCount(e, 2);
      SqlFragmentBuilder result = CreateBuilder(visitor);
      result.AppendFragment("(");
      AppendExpression(e.Arguments()[0], visitor, result);
      result.AppendFragment(op);
      AppendExpression(e.Arguments()[1], visitor, result);
      result.AppendFragment(")");
      return result;
    }
  }
}
