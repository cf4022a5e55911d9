/*
 * Turns a metadata-query predicate tree into PostgreSQL SQL text by reusing the base generator's
 * visitor. Property references are resolved to column references through a list of ColumnMatcher
 * entries. Parameter references are written as inline literals taken from the given parameter
 * collection. A comparison or LIKE whose operand is the CatalogName property becomes a condition
 * that is always false. Other comparisons and LIKEs fall through to the base translation. Every
 * other node kind that is overridden here throws NotSupportedException naming its runtime type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  internal class PgSqlPredicateTranslator : PgSqlSqlGenerator
  {
    /// <summary>
    /// Maps a matcher ordinal to the first property Owner seen with it. The dictionary lives as
    /// long as the translator, so an ordinal claimed during one Translate call stays claimed in
    /// later calls.
    /// </summary>
    private Dictionary<int, string> ownerByIndex;
    private DbParameterCollection parameters;
    private List<ColumnMatcher> columnMatchers;

    #region Ctor

    public PgSqlPredicateTranslator(DbParameterCollection ps, List<ColumnMatcher> _parameters, PostgreSqlServerManifest db)
      : base(db)
    {
      ownerByIndex = new Dictionary<int, string>();
      parameters = ps;
      columnMatchers = _parameters;
    }

    #endregion

    #region Public methods

    public string Translate(DbExpression expression)
    {
      // A single top-level NOT is unwrapped, and only its operand is translated here.
      NotExpression notExpression = expression as NotExpression;
      if (notExpression != null)
      {
        expression = notExpression.Operand();
      }
      // The visitor returns a handler. The handler then writes into a builder with a
      // 1024-character initial capacity through an indented writer, and the writer is disposed
      // before the text is read.
      IExpressionVisitorHandler handler = expression.Accept<IExpressionVisitorHandler>(this);
      StringBuilder sb = new StringBuilder(1024);
      using (IndentedSqlWriter writer = new IndentedSqlWriter(sb))
      {
        handler.Handle(writer, this);
      }
      return sb.ToString();
    }

    public override IExpressionVisitorHandler VisitPropertyPredicate(PropertyExpression expression)
    {
      string columnName = null;
      // The first matching matcher wins. A negative ordinal matches any owner. Example: "Name" has
      // matchers with ordinals 0 and 1. Owner "t" arrives first, claims ordinal 0 and takes its
      // column. A later "Name" with owner "c" skips ordinal 0, which "t" owns, then claims ordinal
      // 1.
      foreach (ColumnMatcher matcher in columnMatchers)
      {
        if (expression.PropertyName == matcher.GetPropertyName())
        {
          if (matcher.GetOrdinal() < 0)
          {
            columnName = matcher.GetColumnReference();
            break;
          }
          else
          {
            string qw = null;
            if (!ownerByIndex.TryGetValue(matcher.GetOrdinal(), out qw))
            {
              qw = expression.Owner;
              ownerByIndex.Add(matcher.GetOrdinal(), qw);
            }
            if (expression.Owner == qw)
            {
              columnName = matcher.GetColumnReference();
              break;
            }
          }
        }
      }

      // An unresolved property aborts translation rather than producing SQL that names an unknown
      // column.
      if (columnName == null)
        throw new InvalidOperationException(String.Format("Unexpected property '{0}' in metadata query predicate.", expression.PropertyName));

      SqlFragmentBuilder res = NewSqlFragment();
      res.AppendFragment(columnName);
      return res;
    }

    public override IExpressionVisitorHandler VisitParameterPredicate(ParameterReferenceExpression expression)
    {
      // The parameter's value is looked up by name and inlined as a formatted string literal using
      // the fixed type code, instead of being bound as a parameter.
      DbParameter ds = parameters[expression.ParameterName];

      string temp = GetLiteralFormatter().FormatString(ds.Value, 1043);

      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment(temp);
      return result;
    }

    public override IExpressionVisitorHandler VisitNavigationPredicate(ComparisonExpression expression)
    {
      // Only the left operand is checked for CatalogName. If it matches, the right side is never
      // translated.
      IExpressionVisitorHandler rc = TryTranslateCatalogPredicate(expression.Left());
      if (rc == null)
      {
        rc = base.TranslateComparison(expression);
      }
      return rc;
    }

    public override IExpressionVisitorHandler VisitWrappedPredicate(LikeExpression expression)
    {
      IExpressionVisitorHandler rc = TryTranslateCatalogPredicate(expression.GetArgument());
      if (rc == null)
      {
        rc = base.TranslateLike(expression);
      }
      return rc;
    }

    /// <summary>
    /// Returns null, meaning no special handling, for anything that is not a property or is a
    /// property with another name. For CatalogName the fragment is "0=1", which no row satisfies.
    /// </summary>
    private IExpressionVisitorHandler TryTranslateCatalogPredicate(DbExpression expression)
    {
      PropertyExpression prop = expression as PropertyExpression;
      if (prop == null)
      {
        return null;
      }
      else if (prop.PropertyName == "CatalogName")
      {
        SqlFragmentBuilder res = NewSqlFragment();
        res.AppendFragment("0=1");
        return res;
      }
      return null;
    }

    /// <summary>
    /// Throws the NotSupportedException itself. The Exception return type only lets the overrides
    /// below be written as a throw statement.
    /// </summary>
    private Exception UnsupportedExpression(DbExpression expression)
    {
      throw new NotSupportedException(String.Format("The specified metadata query predicate expression is of an unsupported type: '{0}'.", expression.GetType().FullName));
    }

    /// <summary>
    /// From here on, each override rejects its node kind. Only properties, parameters, comparisons
    /// and LIKE predicates are accepted in a metadata predicate.
    /// </summary>
    public override IExpressionVisitorHandler VisitApplyExpression(DbApplyExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitScan(CrossJoinExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitProject(DerefExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitSort(DistinctExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitLimit(ElementExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitDistinct(EntityRefExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitUnion(ExceptExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitGeneric(DbExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitFunction(FunctionExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitNewInstance(DatabaseTypeCode expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitBinary(IntersectExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitUnary(IsEmptyExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitCase(IsOfExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitConstant(ConstantValueExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitLimitExpression2(DbLimitExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitInline(NewCollectionExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitJoin(OfTypeExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitCrossJoin(JoinClauseExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitFilter(FilterExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitGroupBy(RefExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitHaving(RelationshipExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitNullCheck(SkipExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitLiteral(ObjectExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitSelect(DbSelectExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitSetOperation(SetOperationExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitReference(TreatExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitAlias(XorExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitOrder(VariableExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitTypeCheck(NullaryExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    public override IExpressionVisitorHandler VisitComparison(PredicateExpression expression)
    {
      throw UnsupportedExpression(expression);
    }

    #endregion
  }
}
