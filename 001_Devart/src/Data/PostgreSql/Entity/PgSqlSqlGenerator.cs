/*
 * Generates PostgreSQL SQL from provider expression trees by overriding hooks of the shared
 * SqlContext. APPLY nodes become LATERAL joins, which require server 9.3 or later. Skip and limit
 * nodes fill the offset and limit halves of a single LimitOffsetClause, wrapping the input in a
 * subquery when the base check says they cannot be merged. Other hooks supply PostgreSQL spellings
 * for NULL constants, LIKE variants, collations and CAST target types. They also supply the
 * function mapping, literal formatter and identifier quoter objects.
 */
using System;
using System.Collections.Generic;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  internal class PgSqlSqlGenerator : SqlContext
  {
    #region PlatformDBInfo

    internal PostgreSqlServerManifest GetVersionTarget()
    {
      return (PostgreSqlServerManifest)GetServerVersion();
    }

    #endregion

    #region Translators

    private static PgSqlSqlGenerator instance;

    /// <summary>
    /// Created on first access with a manifest from the version resolver, and reused afterwards.
    /// </summary>
    internal static new PgSqlSqlGenerator Instance
    {
      get
      {
        if (PgSqlSqlGenerator.instance == null)
        {
          PgSqlSqlGenerator.instance = new PgSqlSqlGenerator(PgSqlVersionResolver.Instance.UnexpectedManifestTokenError("PostgreSQL"));
        }
        return PgSqlSqlGenerator.instance;
      }
    }

    public PgSqlSqlGenerator(PostgreSqlServerManifest db)
      : base(db)
    {
    }

    public override IExpressionVisitorHandler VisitApplyExpression(DbApplyExpression dbCrossApplyExpression)
    {
      string sapp;
      string sjoin;
      DbExpression ft;
      // OUTER APPLY becomes LEFT JOIN LATERAL and is given a constant true join condition. CROSS
      // APPLY becomes CROSS JOIN LATERAL with no condition. Any other kind throws
      // ArgumentException.
      if (dbCrossApplyExpression.ExpressionKind == DbExpressionKind.OuterApply)
      {
        sapp = "OUTER APPLY";
        sjoin = "LEFT JOIN LATERAL";
        ft = new ConstantExpression(true, PrimitiveTypeKind.Boolean);
      }
      else if (dbCrossApplyExpression.ExpressionKind == DbExpressionKind.CrossApply)
      {
        sapp = "CROSS APPLY";
        sjoin = "CROSS JOIN LATERAL";
        ft = null;
      }
      else
      {
        throw new ArgumentException(string.Format("Unexpected expression kind '{0}'.", dbCrossApplyExpression.ExpressionKind));
      }

      // The version check comes after the kind is chosen, so the error message can name the exact
      // construct.
      if (!GetVersionTarget().SupportsVersion93)
      {
        throw new NotSupportedException($"{sjoin}({sapp}) is not supported by PostgreSQL Database 9.2 and lower. PostgreSQL 9.3 or higher is required to run this LINQ statement correctly. If you need to run this statement with PostgreSQL Database 9.2 or lower, rewrite it so that it can be converted to SQL, supported by the version of PostgreSQL you use.");
      }

      // The input binding must come before the apply binding, because the lateral side refers to
      // the input.
      List<ExpressionBinding> s = new List<ExpressionBinding>() { dbCrossApplyExpression.GetInput(), dbCrossApplyExpression.GetApply() };
      return VisitJoinExpression(s, DbExpressionKind.CrossJoin, sjoin, ft);
    }

    /// <summary>
    /// Despite its name, this handles a skip node. Its count becomes the offset, and any existing
    /// limit is kept.
    /// </summary>
    public override IExpressionVisitorHandler VisitScanExpression(DbSelectExpression dbProjectExpression)
    {
      NameEntry qt;
      PgSqlSelectStatement res = (PgSqlSelectStatement)VisitInputExpression(dbProjectExpression.GetInput().Expression, dbProjectExpression.GetInput().VariableName, dbProjectExpression.GetInput().Expression, out qt);
      // When the base check says the offset cannot be applied to this statement directly, the
      // statement is wrapped as the input of a new one.
      if (!CanOptimizeOrderLimit(res, dbProjectExpression.ExpressionKind))
      {
        res = (PgSqlSelectStatement)VisitInputExpression(res, dbProjectExpression.GetInput().VariableName, dbProjectExpression.GetInput().Expression, out qt);
      }

      if (dbProjectExpression.GetSortOrder().Count > 0)
      {
        // The statement and a new symbol scope are pushed so that sort keys resolve against the
        // input variable. Both are popped in reverse order afterwards.
        selectStatementStack.Push(res);
        symbolTable.PushScope();
        AddFromSymbol(res, dbProjectExpression.GetInput().VariableName, qt);

        AddSortKeys(res.OrderByClause, dbProjectExpression.GetSortOrder());

        symbolTable.PopScope();
        selectStatementStack.Pop();
      }

      LimitOffsetClause fg;
      // Example: if the input already has limit 10 and the skip count is 5, the clause becomes
      // offset 5, limit 10. With no prior clause, the clause is offset 5 with no limit.
      if (res.LimitOffset == null)
      {
        fg = new LimitOffsetClause(VisitCountExpression(dbProjectExpression.GetCount()), null);
      }
      else
      {
        fg = new LimitOffsetClause(VisitCountExpression(dbProjectExpression.GetCount()), res.LimitOffset.Limit);
      }
      res.LimitOffset = fg;
      return res;
    }

    public override IExpressionVisitorHandler VisitLimitExpression(DbLimitExpression dbLimitExpression)
    {
      PgSqlSelectStatement res = (PgSqlSelectStatement)VisitExpressionEnsureSelect(dbLimitExpression.GetInput(), false);
      NameEntry qt;
      // When the limit cannot be merged, the current statement is wrapped in a subquery bound to
      // the name "top".
      if (!CanOptimizeOrderLimit(res, dbLimitExpression.ExpressionKind))
      {
        res = (PgSqlSelectStatement)VisitInputExpression(res, "top", dbLimitExpression.GetInput(), out qt);
        AddFromSymbol(res, "top", qt, false);
      }

      LimitOffsetClause fg;
      // Any existing offset is kept and only the limit is replaced. For example, offset 5 with a
      // new limit of 3 gives offset 5, limit 3.
      if (res.LimitOffset == null)
      {
        fg = new LimitOffsetClause(null, VisitCountExpression(dbLimitExpression.GetLimit()));
      }
      else
      {
        fg = new LimitOffsetClause(res.LimitOffset.Offset, VisitCountExpression(dbLimitExpression.GetLimit()));
      }
      res.LimitOffset = fg;
      return res;
    }

    #endregion

    #region Implementation

    public override IExpressionVisitorHandler VisitNullConstant(NullExpression dbNullExpression)
    {
      SqlFragmentBuilder s = NewSqlFragment();
      // When typed NULLs are enabled, NULL is wrapped in a CAST to the expression's type, as in
      // CAST(NULL AS int). Otherwise a bare NULL is written.
      if (PgSqlEntityProviderServices.TypedNulls)
      {
        WriteCast(s, "NULL", dbNullExpression);
      }
      else
      {
        s.AppendFragment("NULL");
      }
      return s;
    }

    protected override void WriteLikeOperator(SqlFragmentBuilder builder, LikeExpression likeOperator)
    {
      // Each operator is padded with spaces on both sides so it does not run into its operands. An
      // unknown kind throws.
      switch (likeOperator.GetLikeOperator())
      {
        case LikeOperator.Like:
          builder.AppendFragment(" LIKE ");
          break;
        case LikeOperator.ILike:
          builder.AppendFragment(" ILIKE ");
          break;
        case LikeOperator.SimilarTo:
          builder.AppendFragment(" SIMILAR TO ");
          break;
        default:
          throw new InvalidOperationException("Unexpected PostgreSQL LikeKind.");
      }
    }

    protected override void WriteCollation(SqlFragmentBuilder builder, string ss)
    {
      // The collation name is always enclosed in double quotes. For example, "C" produces COLLATE
      // "C".
      builder.AppendFragment(" COLLATE \"");
      builder.AppendFragment(ss);
      builder.AppendFragment("\"");
    }

    protected override bool IsConcatFunction(DbExpression gf)
    {
      // True only for a Function node that is an EdmPrimitiveType with database name "Edm" and
      // name "Concat".
      if (gf.IsKind(DbExpressionKind.Function))
      {
        EdmPrimitiveType gr = gf as EdmPrimitiveType;
        if (gr != null && gr.GetDatabaseName() == "Edm" && gr.GetName() == "Concat")
        {
          return true;
        }
      }
      return false;
    }

    protected override SelectStatement CreateFragment()
    {
      return new PgSqlSelectStatement(this);
    }

    protected override void WriteCast(SqlFragmentBuilder builder, object value, TypeFacetBase dbExpr)
    {
      // The target type name is chosen from the primitive kind. For String, Time and DateTime it
      // is refined by the database-specific type value. Example: a DateTime whose value is
      // TimestampTz gives CAST(x AS timestamptz).
      string ss = null;
      PgSqlTypeOid vt = (PgSqlTypeOid)dbExpr.DatabaseSpecificType;

      switch (dbExpr.PrimitiveTypeKind)
      {
        case PrimitiveTypeKind.Binary:
          ss = "bytea";
          break;
        case PrimitiveTypeKind.String:
          // String values not listed below fall back to varchar, and the BpChar case also writes
          // varchar.
          switch (vt)
          {
            case PgSqlTypeOid.BpChar:
              ss = "varchar";
              break;
            case PgSqlTypeOid.Text:
              ss = "text";
              break;
            case PgSqlTypeOid.Tid:
              ss = "point";
              break;
            case PgSqlTypeOid.Path:
              ss = "line";
              break;
            case PgSqlTypeOid.Xid:
              ss = "lseg";
              break;
            case PgSqlTypeOid.Point:
              ss = "box";
              break;
            case PgSqlTypeOid.Cid:
              ss = "path";
              break;
            case PgSqlTypeOid.LSeg:
              ss = "polygon";
              break;
            case PgSqlTypeOid.Oidvector:
              ss = "circle";
              break;
            case PgSqlTypeOid.Json:
              ss = "json";
              break;
            case PgSqlTypeOid.Jsonb:
              ss = "jsonb";
              break;
            default:
              ss = "varchar";
              break;
          }
          break;
        case PrimitiveTypeKind.Time:
          switch (vt)
          {
            // For Time and DateTime, an unlisted database-specific value falls back to time and
            // timestamp respectively.
            case PgSqlTypeOid.Interval:
              ss = "interval";
              break;
            case PgSqlTypeOid.TimeTz:
              ss = "timetz";
              break;
            case PgSqlTypeOid.Time:
            default:
              ss = "time";
              break;
          }
          break;
        case PrimitiveTypeKind.DateTime:
          switch (vt)
          {
            case PgSqlTypeOid.Date:
              ss = "date";
              break;
            case PgSqlTypeOid.TimestampTz:
              ss = "timestamptz";
              break;
            case PgSqlTypeOid.Timestamp:
            default:
              ss = "timestamp";
              break;
          }
          break;
        case PrimitiveTypeKind.DateTimeOffset:
          ss = "timestamptz";
          break;
        case PrimitiveTypeKind.Single:
          ss = "real";
          break;
        case PrimitiveTypeKind.Double:
          ss = "double precision";
          break;
        case PrimitiveTypeKind.Decimal:
          ss = "numeric";
          break;
        // Byte, SByte and Int16 all map to smallint, the smallest integer type written by this
        // method.
        case PrimitiveTypeKind.Byte:
        case PrimitiveTypeKind.SByte:
        case PrimitiveTypeKind.Int16:
          ss = "smallint";
          break;
        case PrimitiveTypeKind.Int32:
          ss = "int";
          break;
        case PrimitiveTypeKind.Int64:
          ss = "bigint";
          break;

        case PrimitiveTypeKind.Boolean:
          ss = "boolean";
          break;
        case PrimitiveTypeKind.Guid:
          ss = "uuid";
          break;
      }

      builder.AppendFragment("CAST(");
      WriteValue(builder, value);
      builder.AppendFragment(" AS ");
      builder.AppendFragment(ss);
      builder.AppendFragment(")");
    }

    /// <summary>
    /// The remaining hooks hand the shared generator its PostgreSQL function mapping, literal
    /// formatter and identifier quoter.
    /// </summary>
    protected override DbFunctionTranslator CreateSqlWriter()
    {
      return new PostgreSqlFunctionMapping(this);
    }

    protected override LiteralFormatterBase GetFunctionDefinitions()
    {
      return PostgreSqlLiteralFormatter.Instance;
    }

    protected override IdentifierQuoter GetProviderMapping()
    {
      return PgSqlIdentifierQuoter.Instance;
    }

    #endregion
  }
}
