/*
 * Rewrites an entity command tree for PostgreSQL by wrapping selected operands in explicit casts
 * after the base translator has visited each node. It inspects comparisons, LIKE results, CASE
 * branches, function arguments and new-instance initializers. Parameters, string constants or
 * json/jsonb-typed strings there get a DbCastExpression, mostly to their own primitive kind and
 * type hash, or else to text. The type hash comes from ResolvePrimitiveType, which stores a
 * PgSqlTypeOid value for DateTime, String and Time kinds. Two instance flags carry state between
 * calls and IsUnicodeString reads both, so the order in which nodes are rewritten affects the
 * casts.
 */
using System;
using System.Linq;
using Devart.Common.Entity;
using Devart.Data.PostgreSql.Entity;

namespace System.Data.Common.CommandTrees
{
  internal class PostgreSqlCommandTreeRewriter : CommandTreeTranslator
  {
    public PostgreSqlCommandTreeRewriter(ProviderManifestBase providerManifest)
      : base(providerManifest)
    {
    }

    /// <summary>
    /// The same text is compared with a function's database name in RewriteFunction to pick out
    /// this provider's JSON functions.
    /// </summary>
    protected override string GetProviderName()
    {
      return "Devart.Data.PostgreSql";
    }

    /// <summary>
    /// Set to true in ResolvePrimitiveType when a json or jsonb store type is resolved, and read by
    /// IsUnicodeString together with isUnionExpr; nothing in this class sets either flag back to
    /// false.
    /// </summary>
    bool isVarchExpr = false;
    /// <summary>
    /// Set to true at the start of RewriteUnionAll, before the union's inputs are visited.
    /// </summary>
    bool isUnionExpr = false;

    /// <summary>
    /// The base rewrite runs first, then two base checks that may build a replacement. A
    /// replacement, detected by reference inequality, is returned at once and gets no PostgreSQL
    /// casts. Otherwise FixStringComparison and FixParameterComparison swap operands of expression
    /// in place before the remaining base steps run.
    /// </summary>
    protected override Devart.Common.Entity.DbExpression RewriteExpression(ComparisonExpression expression)
    {
      expression = (ComparisonExpression)base.RewriteExpression(expression);
      Devart.Common.Entity.DbExpression result = expression;

      // Captured before the cast steps, so the comparison handed to
      // ApplyVisitBinaryExpressionNewPrimitiveType holds the operands as they were, not the casts
      // put in their place.
      Devart.Common.Entity.DbExpression originalLeft = expression.Left();
      Devart.Common.Entity.DbExpression originalRight = expression.Right();

      VisitBinaryExpressionComparison(expression, ref result);
      if (expression != result)
        return result;

      VisitBinaryExpressionTypeComparison(expression, ref result);
      if (expression != result)
        return result;

      FixStringComparison(expression);
      FixParameterComparison(expression);

      VisitBinaryExpressionUpdatePrimitiveType(ref expression, ref result);

      ApplyVisitBinaryExpressionNewPrimitiveType(new ComparisonExpression(expression.ExpressionKind, originalLeft, originalRight), ref result);

      return result;
    }

    /// <summary>
    /// Takes the base kind and hash, then replaces the hash with the store type's PgSqlTypeOid as
    /// an int for DateTime, String and Time; other kinds keep the base hash. For example, a jsonb
    /// string column yields String with the Jsonb value as hash and sets isVarchExpr.
    /// </summary>
    protected override PrimitiveTypeKind ResolvePrimitiveType(System.Data.Metadata.Edm.TypeUsage type, out int typeUsageHash)
    {
      PrimitiveTypeKind typeKind = base.GetPrimitiveType(type, out typeUsageHash);

      if (typeKind == PrimitiveTypeKind.DateTime ||
        typeKind == PrimitiveTypeKind.String ||
        typeKind == PrimitiveTypeKind.Time)
      {
        PgSqlTypeOid storeType = PgSqlTypeMapper.ToPgSqlType(type);

          if (storeType == PgSqlTypeOid.Json || storeType == PgSqlTypeOid.Jsonb)
            isVarchExpr = true;
        typeUsageHash = (int)storeType;
      }

      return typeKind;
    }

    /// <summary>
    /// Only the three refcursor/record return names change typeUsageHash, matched as exact
    /// case-sensitive strings. typeKind is never changed, and any other name leaves both values as
    /// passed.
    /// </summary>
    protected override void ResolveReturnType(string typeName, ref int typeUsageHash, ref PrimitiveTypeKind typeKind)
    {
      switch (typeName)
      {
        case TypeNames.ReturningRefCursor:
            typeUsageHash = (int)PgSqlTypeOid.RecordReturn;
            break;
        case TypeNames.ReturningRecord:
            typeUsageHash = (int)PgSqlTypeOid.RefCursorReturn;
            break;
        case TypeNames.RefCursor:
            typeUsageHash = (int)PgSqlTypeOid.RefCursor;
            break;
      }
    }

    /// <summary>
    /// Parameter references in the WHEN list and in ELSE are wrapped in a cast to one shared type,
    /// looked up once at the first parameter found. If that lookup gives null, the node is returned
    /// before any cast is made, so either every parameter branch is cast or none is. Example: WHENs
    /// [parameter, column, parameter] get two casts to the same kind and hash.
    /// </summary>
    public override Devart.Common.Entity.DbExpression RewriteCase(DbCaseExpression expression)
    {
      DbCaseExpressionEx casteExpressionEx = (DbCaseExpressionEx)base.VisitDbCaseExpression(expression);

      TypeFacetBase primitiveTypeWithHash = null;

      for (int i = 0; i < casteExpressionEx.GetWhen().Count; i++)
      {
        Devart.Common.Entity.DbExpression whenExpression = casteExpressionEx.GetWhen()[i];
        if (whenExpression.IsKind(Devart.Common.Entity.DbExpressionKind.ParameterReference))
        {
          if (primitiveTypeWithHash == null)
          {
            primitiveTypeWithHash = FindBestSuitablePrimitiveType(casteExpressionEx);
            if (primitiveTypeWithHash == null)
              return casteExpressionEx;
          }

          casteExpressionEx.GetWhen()[i] = new global::DbCastExpression(whenExpression, primitiveTypeWithHash.PrimitiveTypeKind, primitiveTypeWithHash.DatabaseSpecificType);
        }
      }

      // ELSE may be null; when a WHEN parameter was already cast, the type found then is reused
      // here.
      if (casteExpressionEx.GetElse() != null && casteExpressionEx.GetElse().IsKind(Devart.Common.Entity.DbExpressionKind.ParameterReference))
      {
        if (primitiveTypeWithHash == null)
        {
          primitiveTypeWithHash = FindBestSuitablePrimitiveType(casteExpressionEx);
          if (primitiveTypeWithHash == null)
            return casteExpressionEx;
        }

        casteExpressionEx.SetElse(new global::DbCastExpression(casteExpressionEx.GetElse(), primitiveTypeWithHash.PrimitiveTypeKind, primitiveTypeWithHash.DatabaseSpecificType));
      }

      return casteExpressionEx;
    }

    /// <summary>
    /// After the base builds the LIKE node, its result expression goes through Fix, so a json/jsonb
    /// string is matched as text.
    /// </summary>
    protected override DbLikeExpressionEx RewriteLike(Devart.Common.Entity.DbExpression leftExpression, Devart.Common.Entity.DbExpression rightExpression, Devart.Common.Entity.DbExpression resultExpression)
    {
      DbLikeExpressionEx result = base.InstantCheckBinaryExpressionArithmetic(leftExpression, rightExpression, resultExpression);

      result.SetResultExpression(Fix(result.GetResultExpression()));

      return result;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "ilike" returns false; likeOperator is Like on
    /// every false return, and only the bool tells a miss apart from LIKE.
    /// </summary>
    protected override bool TryParseLikeOperator(string name, out LikeOperator likeOperator)
    {
      likeOperator = LikeOperator.Like;

      switch (name)
      {
        case "LIKE":
          return true;
        case "ILIKE":
          likeOperator = LikeOperator.ILike;
          return true;
        case "SIMILAR_TO":
          likeOperator = LikeOperator.SimilarTo;
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Sets ILike on the node it was given, whatever operator it held, and returns that same node.
    /// </summary>
    protected override DbLikeExpressionEx RewriteLikeOperator(DbLikeExpressionEx expression)
    {
      expression.SetLikeOperator(LikeOperator.ILike);
      return expression;
    }

    /// <summary>
    /// The flag is set before the base visit so that rewrites of the inputs already see it; the
    /// result type is then built from the original expression's ResultType.
    /// </summary>
    public override Devart.Common.Entity.DbExpression RewriteUnionAll(DbUnionAllExpression expression)
    {
      isUnionExpr = true;
      DbUnionAllExpressionEx expressionEx = (DbUnionAllExpressionEx)base.VisitDbUnionAllExpression(expression);
      expressionEx.SetResultType(ExecuteCreateCollectionResultType(expression.ResultType));
      return expressionEx;
    }

    /// <summary>
    /// Returns the expression unchanged unless IsUnicodeString holds, in which case it is wrapped
    /// in a cast to text.
    /// </summary>
    private Devart.Common.Entity.DbExpression Fix(Devart.Common.Entity.DbExpression expression)
    {
      if (IsUnicodeString(expression))
        return ExecuteCreateChangingTypeExpression(expression);

      return expression;
    }

    /// <summary>
    /// True only for a TypeFacetBase of String kind whose hash, read as PgSqlTypeOid, is Json or
    /// Jsonb, or is Unknown while both isUnionExpr and isVarchExpr are set; anything else gives
    /// false.
    /// </summary>
    private bool IsUnicodeString(Devart.Common.Entity.DbExpression expression)
    {
      TypeFacetBase constantExpressionEx = expression as TypeFacetBase;
      if (constantExpressionEx == null)
        return false;

      if (constantExpressionEx.PrimitiveTypeKind != PrimitiveTypeKind.String)
        return false;

      PgSqlTypeOid storeType = (PgSqlTypeOid)constantExpressionEx.DatabaseSpecificType;
      return (storeType == PgSqlTypeOid.Json || storeType == PgSqlTypeOid.Jsonb ||
        (storeType == PgSqlTypeOid.Unknown && isUnionExpr && isVarchExpr));
    }

    /// <summary>
    /// The cast target is String kind with the Text value as its type hash.
    /// </summary>
    private global::DbCastExpression ExecuteCreateChangingTypeExpression(Devart.Common.Entity.DbExpression expression)
    {
      return new global::DbCastExpression(expression, PrimitiveTypeKind.String, (int)PgSqlTypeOid.Text);
    }

    /// <summary>
    /// For = and &lt;&gt; only, this casts exactly one side to text: the left if only the left
    /// qualifies for IsUnicodeString, the right if only the right does. Both or neither leaves the
    /// node unchanged. Example: jsonb_column = constant with an Unknown-typed constant outside a
    /// union changes only the left.
    /// </summary>
    private void FixStringComparison(ComparisonExpression expressionEx)
    {
      if (!expressionEx.IsAnyKind(new Devart.Common.Entity.DbExpressionKind[] { Devart.Common.Entity.DbExpressionKind.Equals, Devart.Common.Entity.DbExpressionKind.NotEquals }))
        return;

      bool isLeftUnicodeString = IsUnicodeString(expressionEx.Left());
      bool isRightUnicodeString = IsUnicodeString(expressionEx.Right());

      if ((!isLeftUnicodeString && !isRightUnicodeString) || (isLeftUnicodeString && isRightUnicodeString))
        return;

      if (isLeftUnicodeString)
        expressionEx.SetLeft(ExecuteCreateChangingTypeExpression(expressionEx.Left()));
      else
        expressionEx.SetRight(ExecuteCreateChangingTypeExpression(expressionEx.Right()));
    }

    /// <summary>
    /// For = and &lt;&gt; only, and only when the right side is a parameter and the left is not, an
    /// Int16, Int32 or Int64 parameter is cast to its own kind and hash. Other kinds, and
    /// comparisons with the parameter on the left, stay unchanged.
    /// </summary>
    private void FixParameterComparison(ComparisonExpression expressionEx)
    {
      if (!expressionEx.IsAnyKind(new Devart.Common.Entity.DbExpressionKind[] { Devart.Common.Entity.DbExpressionKind.Equals, Devart.Common.Entity.DbExpressionKind.NotEquals }))
        return;

      if (expressionEx.Left().IsKind(Devart.Common.Entity.DbExpressionKind.ParameterReference) ||
        !expressionEx.Right().IsKind(Devart.Common.Entity.DbExpressionKind.ParameterReference))
        return;

      TypeFacetBase primitiveTypeWithHash = (TypeFacetBase)expressionEx.Right();

      if (primitiveTypeWithHash.PrimitiveTypeKind == PrimitiveTypeKind.Int32 ||
          primitiveTypeWithHash.PrimitiveTypeKind == PrimitiveTypeKind.Int64 ||
          primitiveTypeWithHash.PrimitiveTypeKind == PrimitiveTypeKind.Int16)
      {
        expressionEx.SetRight(new global::DbCastExpression(expressionEx.Right(), primitiveTypeWithHash.PrimitiveTypeKind, primitiveTypeWithHash.DatabaseSpecificType));
      }
    }

    /// <summary>
    /// A result that is not an EdmPrimitiveType comes back as the base produced it. Edm functions
    /// first get their DateTime parameters cast; after that, arguments are handled by function
    /// family.
    /// </summary>
    public override Devart.Common.Entity.DbExpression RewriteFunction(DbFunctionExpression expression)
    {
      Devart.Common.Entity.DbExpression result = base.VisitDbFunctionExpression(expression);

      EdmPrimitiveType functionExpressionEx = result as EdmPrimitiveType;
      if (functionExpressionEx == null)
        return result;

      FunctionExpressionHandle(functionExpressionEx);

      // For this provider's JSON functions: to_json/to_jsonb cast argument 0 when it is a constant
      // or parameter, the build_array pair casts each parameter argument but leaves constants, and
      // any other JSON function keeps its arguments.
      if (functionExpressionEx.GetDatabaseName() == "Devart.Data.PostgreSql" &&
        Enumerable.Contains<string>(JsonFunctionNames.All, functionExpressionEx.GetName()))
      {
        if (functionExpressionEx.GetName() == "to_json" ||
          functionExpressionEx.GetName() == "to_jsonb")
        {
          // Argument 0 is read directly, so these two functions are expected to arrive with at
          // least one argument.
          Devart.Common.Entity.DbExpression parameter = functionExpressionEx.GetArguments()[0];
          if (parameter.IsAnyKind(new Devart.Common.Entity.DbExpressionKind[] { Devart.Common.Entity.DbExpressionKind.Constant, Devart.Common.Entity.DbExpressionKind.ParameterReference }))
          {
            TypeFacetBase primitiveTypeWithHash = (TypeFacetBase)parameter;
            Devart.Common.Entity.DbExpression castExpression = new global::DbCastExpression(parameter, primitiveTypeWithHash.PrimitiveTypeKind, primitiveTypeWithHash.DatabaseSpecificType);
            functionExpressionEx.GetArguments()[0] = castExpression;
          }
        }
        else if (functionExpressionEx.GetName() == "json_build_array" ||
          functionExpressionEx.GetName() == "jsonb_build_array")
        {
          for (int i = 0; i < functionExpressionEx.GetArguments().Count; i++)
          {
            Devart.Common.Entity.DbExpression parameterCast = functionExpressionEx.GetArguments()[i];
            if (parameterCast.IsKind(Devart.Common.Entity.DbExpressionKind.ParameterReference))
            {
              TypeFacetBase primitiveTypeWithHash = (TypeFacetBase)parameterCast;
              Devart.Common.Entity.DbExpression castExpression = new global::DbCastExpression(parameterCast, primitiveTypeWithHash.PrimitiveTypeKind, primitiveTypeWithHash.DatabaseSpecificType);
              functionExpressionEx.GetArguments()[i] = castExpression;
            }
          }
        }
      }
      else
      {
        // Every other function, Edm ones included, sends each argument through Fix, turning
        // json/jsonb strings into text.
        for (int i = 0; i < functionExpressionEx.GetArguments().Count; i++)
        {
          Devart.Common.Entity.DbExpression parameter = functionExpressionEx.GetArguments()[i];
          Devart.Common.Entity.DbExpression fixedExpression = Fix(parameter);
          functionExpressionEx.GetArguments()[i] = fixedExpression;
        }
      }

      return functionExpressionEx;
    }

    /// <summary>
    /// Acts only on functions in the Edm namespace. Each DateTime or DateTimeOffset parameter
    /// argument is wrapped in a cast whose third value is the parameter's Size(); other parameters
    /// and non-parameter arguments are left alone.
    /// </summary>
    private void FunctionExpressionHandle(EdmPrimitiveType expressionEx)
    {
      if (expressionEx.GetDatabaseName() != EdmFunctionNames.Edm)
        return;

      for (int i = 0; i < expressionEx.GetArguments().Count; i++)
      {
        Devart.Common.Entity.DbExpression parameter = expressionEx.GetArguments()[i];

        if (parameter.IsKind(Devart.Common.Entity.DbExpressionKind.ParameterReference))
        {
          ParameterReferenceExpression referenceExpression = (ParameterReferenceExpression)parameter;
          if (referenceExpression.PrimitiveType() == PrimitiveTypeKind.DateTime ||
            referenceExpression.PrimitiveType() == PrimitiveTypeKind.DateTimeOffset)
          {
            global::DbCastExpression castExpressionEx = new global::DbCastExpression(referenceExpression,
              referenceExpression.PrimitiveType(), referenceExpression.Size());
            expressionEx.GetArguments()[i] = castExpressionEx;
          }
        }
      }
    }

    /// <summary>
    /// Initializers are replaced in place: a string constant is cast to its own kind with Size() as
    /// third value, any parameter is cast whatever its kind, and every other expression is kept.
    /// </summary>
    public override Devart.Common.Entity.DbExpression RewriteNewInstance(DbNewInstanceExpression expression)
    {
      DbNewInstanceExpressionEx expressionEx = (DbNewInstanceExpressionEx)base.VisitDbNewInstanceExpression(expression);

      foreach (ExpressionBinding initializerEx in expressionEx.GetInitializers())
      {
        if (initializerEx.Expression.IsKind(Devart.Common.Entity.DbExpressionKind.Constant))
        {
          ConstantExpression constTypeEx = (ConstantExpression)initializerEx.Expression;
          if (constTypeEx.PrimitiveType() == PrimitiveTypeKind.String)
          {
            global::DbCastExpression castTypeEx = new global::DbCastExpression(constTypeEx,
              constTypeEx.PrimitiveType(), constTypeEx.Size());
            initializerEx.Expression = castTypeEx;
          }
        }
        else if (initializerEx.Expression.IsKind(Devart.Common.Entity.DbExpressionKind.ParameterReference))
        {
          ParameterReferenceExpression parameterTypeEx = (ParameterReferenceExpression)initializerEx.Expression;
          global::DbCastExpression castTypeEx = new global::DbCastExpression(parameterTypeEx,
            parameterTypeEx.PrimitiveType(), parameterTypeEx.Size());
          initializerEx.Expression = castTypeEx;
        }
      }

      return expressionEx;
    }

    /// <summary>
    /// Casts the manifest's storage to PostgreSqlServerManifest; storage of any other type makes
    /// the cast throw InvalidCastException.
    /// </summary>
    protected PostgreSqlServerManifest GetCommandTreeKind()
    {
      return (PostgreSqlServerManifest)ProviderManifest.GetStorage();
    }

    /// <summary>
    /// Only calls the base; isVarchExpr and isUnionExpr keep their values.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
    }
  }
}
