/*
 * Walks a framework command tree as a DbExpressionVisitor and builds a parallel tree of provider
 * nodes, with one Visit override per framework node kind; kinds without an override reach the
 * catch-all Visit and throw NotSupportedException. Type information flows through TypeOf, which
 * maps a model type to its store type and then to a provider kind and hash. Parameter nodes are
 * shared through a name-keyed dictionary and a list kept in first-seen order. Complete copies the
 * list's size into QueryOptions, and Reset empties both collections and replaces the options
 * before the translator is reused. CASE, function calls, row constructors, UNION ALL and
 * comparisons pass through virtual hooks whose defaults call the plain builders here.
 */
using System;
using System.Collections.Generic;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Linq;
using EdmPrimitiveTypeKind = System.Data.Metadata.Edm.PrimitiveTypeKind;
using FrameworkExpression = System.Data.Common.CommandTrees.DbExpression;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Turns a framework command tree (System.Data.Common.CommandTrees) into the provider's own
  /// tree. Typed nodes get the primitive kind and the provider type code of their type usage;
  /// parameters are collected once per name. The provider subclass rewrites comparisons, CASE,
  /// LIKE, UNION ALL, functions and rows through the Rewrite* methods.
  /// </summary>
  internal abstract class CommandTreeTranslator : DbExpressionVisitor<DbExpression>
  {
    private ProviderManifestBase providerManifest;
    private DbCommandTreeKind kind;
    /// <summary>
    /// Keyed by parameter name, so every reference to one name returns the same node; the list
    /// below holds the same nodes in first-seen order, and that list is what Parameters returns.
    /// </summary>
    private Dictionary<string, ParameterReferenceExpression> parameters = new Dictionary<string, ParameterReferenceExpression>();
    private List<ParameterReferenceExpression> parameterList = new List<ParameterReferenceExpression>();
    /// <summary>
    /// Reset replaces this object rather than clearing it, so a QueryOptions obtained earlier from
    /// Options keeps its old ParameterCount.
    /// </summary>
    private QueryOptions options = new QueryOptions();

    protected CommandTreeTranslator(ProviderManifestBase providerManifest)
    {
      this.providerManifest = providerManifest;
    }

    protected abstract string GetProviderName();

    protected ProviderManifestBase ProviderManifest
    {
      get { return providerManifest; }
    }

    #region Converter calls

    public void SetKind(DbCommandTreeKind value)
    {
      kind = value;
    }

    public List<ParameterReferenceExpression> Parameters()
    {
      return parameterList;
    }

    public QueryOptions Options()
    {
      return options;
    }

    /// <summary>
    /// Ends the translation: the parameter count is recorded in the options.
    /// </summary>
    public void Complete()
    {
      // Parameters met after this call are not counted, so Complete belongs after the last
      // Translate call for a command.
      options.ParameterCount = parameterList.Count;
    }

    public virtual void Reset()
    {
      // The value set by SetKind survives a Reset; only the parameter state and the options start
      // over.
      parameters.Clear();
      parameterList.Clear();
      options = new QueryOptions();
    }

    public DbExpression Translate(FrameworkExpression expression)
    {
      return expression.Accept(this);
    }

    public ExpressionBinding Translate(DbExpressionBinding binding)
    {
      return new ExpressionBinding(binding.Expression.Accept(this), binding.VariableName);
    }

    /// <summary>
    /// SET clauses: each binding names the column (VariableName) and holds the value.
    /// </summary>
    public List<ExpressionBinding> Translate(IList<DbModificationClause> clauses)
    {
      List<ExpressionBinding> result = new List<ExpressionBinding>();
      // The cast throws InvalidCastException as soon as it reaches a clause that is not a
      // DbSetClause, and a clause whose Property is not a DbPropertyExpression fails the next
      // cast.
      foreach (DbSetClause clause in clauses.Cast<DbSetClause>())
      {
        DbPropertyExpression property = (DbPropertyExpression)clause.Property;
        // The value is translated by this visitor, so any parameters it uses join the shared
        // parameter list.
        result.Add(new ExpressionBinding(clause.Value.Accept(this), property.Property.Name));
      }
      return result;
    }

    public DbExpression TranslatePredicate(FrameworkExpression predicate)
    {
      return predicate.Accept(this);
    }

    public DbExpression TranslateReturning(FrameworkExpression returning)
    {
      return returning.Accept(this);
    }

    /// <summary>
    /// A store function called by a function command: its name, schema and parameters.
    /// </summary>
    public FunctionDescriptor TranslateFunction(EdmFunction function)
    {
      FunctionDescriptor result = FunctionDescriptor.Create();
      MetadataProperty schema;
      // A missing Schema property leaves the schema null. The alias is the
      // StoreFunctionNameAttribute value when it is present and non-null, otherwise the model
      // name; FunctionName always keeps the model name.
      result.SetSchemaName(function.MetadataProperties.TryGetValue("Schema", false, out schema) ? schema.Value as string : null);
      MetadataProperty storeName;
      ((INamedExpression)result).SetAlias(function.MetadataProperties.TryGetValue("StoreFunctionNameAttribute", false, out storeName) && storeName.Value != null ? (string)storeName.Value : function.Name);
      result.SetFunctionName(function.Name);
      foreach (FunctionParameter parameter in function.Parameters)
      {
        int hash;
        // Parameter types go straight to ResolvePrimitiveType, without the store-type mapping that
        // TypeOf applies.
        PrimitiveTypeKind typeKind = ResolvePrimitiveType(parameter.TypeUsage, out hash);
        ParameterReferenceExpression p = new ParameterReferenceExpression(parameter.Name, typeKind, hash);
        // In, Out and InOut map to the provider modes of the same names, and every other mode
        // becomes ReturnValue.
        p.Mode = parameter.Mode == System.Data.Metadata.Edm.ParameterMode.In ? ParameterMode.In :
          parameter.Mode == System.Data.Metadata.Edm.ParameterMode.Out ? ParameterMode.Out :
          parameter.Mode == System.Data.Metadata.Edm.ParameterMode.InOut ? ParameterMode.InOut : ParameterMode.ReturnValue;
        // These parameter nodes are new objects rather than entries of the shared dictionary, so
        // Complete does not count them.
        result.GetArguments().Add(p);
      }
      return result;
    }

    /// <summary>
    /// The result type of a function command as a typed NULL.
    /// </summary>
    public DbExpression Translate(TypeUsage resultType)
    {
      // For a collection, the element type is used. A primitive element gives its kind and hash;
      // any other element type, such as a row, gives CollectionType with hash 0.
      CollectionType collection = resultType.EdmType as CollectionType;
      TypeUsage element = collection != null ? collection.TypeUsage : resultType;
      int hash = 0;
      PrimitiveTypeKind typeKind = element.EdmType is PrimitiveType ? ResolvePrimitiveType(element, out hash) : PrimitiveTypeKind.CollectionType;
      return new NullExpression(typeKind, hash);
    }

    #endregion

    #region Types

    /// <summary>
    /// The provider's kind of a type usage and its type hash (0 here; the provider gives its own
    /// type code).
    /// </summary>
    public PrimitiveTypeKind GetPrimitiveType(TypeUsage type, out int typeUsageHash)
    {
      // The hash stays 0 in every case here; only an override of ResolvePrimitiveType can supply
      // one.
      typeUsageHash = 0;
      PrimitiveType primitive = type == null ? null : type.EdmType as PrimitiveType;
      if (primitive == null)
        return PrimitiveTypeKind.Default;
      // The provider kind is the framework kind's numeric value plus one: Binary, value 0 in the
      // framework enum, becomes the provider kind with value 1.
      return (PrimitiveTypeKind)((int)primitive.PrimitiveTypeKind + 1);
    }

    /// <summary>
    /// Subclasses override this to return their own kind and type code; both TypeOf and
    /// TranslateFunction go through it.
    /// </summary>
    protected virtual PrimitiveTypeKind ResolvePrimitiveType(TypeUsage type, out int typeUsageHash)
    {
      return GetPrimitiveType(type, out typeUsageHash);
    }

    protected virtual void ResolveReturnType(string typeName, ref int typeUsageHash, ref PrimitiveTypeKind typeKind)
    {
    }

    /// <summary>
    /// The store type of a canonical (model) type usage, so the provider type code can be found.
    /// </summary>
    private TypeUsage StoreType(TypeUsage type)
    {
      PrimitiveType primitive = type.EdmType as PrimitiveType;
      // Only primitive types in the Edm namespace are mapped to store types; store types and
      // non-primitive types are returned unchanged.
      if (primitive == null || primitive.NamespaceName != "Edm")
        return type;
      try
      {
        return providerManifest.GetStoreType(type);
      }
      catch (NotSupportedException)
      {
        // A type the manifest cannot map keeps its model type instead of failing the translation.
        return type;
      }
    }

    private PrimitiveTypeKind TypeOf(TypeUsage type, out int hash)
    {
      // Constants, NULLs, parameters, casts, unary minus, aggregates and function results all get
      // their type through this path.
      return ResolvePrimitiveType(StoreType(type), out hash);
    }

    internal TypeUsage ExecuteCreateCollectionResultType(TypeUsage type)
    {
      return type;
    }

    /// <summary>
    /// The type a parameter in a CASE branch takes: the first typed, non-parameter branch.
    /// </summary>
    internal TypeFacetBase FindBestSuitablePrimitiveType(DbCaseExpressionEx expression)
    {
      // Then branches are checked before Else, and the first branch that is not a parameter
      // reference and has a kind other than Default wins: for THEN :p, THEN 'a', ELSE 5 the result
      // is the spec of 'a'. Null branches are skipped, and null is returned when no branch
      // qualifies.
      foreach (DbExpression branch in expression.Then().Concat(new[] { expression.GetElse() }))
      {
        TypeFacetBase typed = branch == null ? null : branch.ToSpec();
        if (typed != null && !branch.IsKind(DbExpressionKind.ParameterReference) && typed.PrimitiveTypeKind != PrimitiveTypeKind.Default)
          return typed;
      }
      return null;
    }

    #endregion

    #region Rewrite hooks

    /// <summary>
    /// Every translated comparison passes through here, and the default returns it unchanged.
    /// </summary>
    protected virtual DbExpression RewriteExpression(ComparisonExpression expression)
    {
      return expression;
    }

    public virtual DbExpression RewriteCase(DbCaseExpression expression)
    {
      // An override that does not call VisitDbCaseExpression has to build the CASE node itself;
      // the same holds for the other Rewrite hooks and their builders.
      return VisitDbCaseExpression(expression);
    }

    public virtual DbExpression RewriteFunction(DbFunctionExpression expression)
    {
      return VisitDbFunctionExpression(expression);
    }

    public virtual DbExpression RewriteNewInstance(DbNewInstanceExpression expression)
    {
      return VisitDbNewInstanceExpression(expression);
    }

    public virtual DbExpression RewriteUnionAll(DbUnionAllExpression expression)
    {
      return VisitDbUnionAllExpression(expression);
    }

    protected virtual DbLikeExpressionEx RewriteLike(DbExpression leftExpression, DbExpression rightExpression, DbExpression resultExpression)
    {
      // The call site passes pattern, escape and argument in that order, and
      // InstantCheckBinaryExpressionArithmetic builds the node as (argument, pattern, escape).
      return InstantCheckBinaryExpressionArithmetic(leftExpression, rightExpression, resultExpression);
    }

    protected virtual DbLikeExpressionEx RewriteLikeOperator(DbLikeExpressionEx expression)
    {
      return expression;
    }

    protected virtual bool TryParseLikeOperator(string name, out LikeOperator likeOperator)
    {
      // The out value is Like even when the name does not match, so callers must check the return
      // value. By default only the exact text LIKE matches, and the caller upper-cases names
      // before calling.
      likeOperator = LikeOperator.Like;
      return name == "LIKE";
    }

    /// <summary>
    /// The LIKE node of an argument (the matched operand), a pattern and an escape.
    /// </summary>
    internal DbLikeExpressionEx InstantCheckBinaryExpressionArithmetic(DbExpression leftExpression, DbExpression rightExpression, DbExpression resultExpression)
    {
      return new DbLikeExpressionEx(resultExpression, leftExpression, rightExpression);
    }

    /// <summary>
    /// x = NULL and x &lt;&gt; NULL become x IS NULL and NOT (x IS NULL).
    /// </summary>
    internal void VisitBinaryExpressionComparison(ComparisonExpression expression, ref DbExpression result)
    {
      if (!expression.IsAnyKind(DbExpressionKind.Equals, DbExpressionKind.NotEquals))
        return;
      // The right operand is tested for NULL first, so NULL = NULL uses the left NULL as the
      // operand; when neither side is NULL, the result is left as it was.
      DbExpression other = expression.Right() is NullExpression ? expression.Left() : expression.Left() is NullExpression ? expression.Right() : null;
      if (other == null)
        return;
      DbExpression isNull = new IsNullExpression(other);
      // x = NULL becomes IsNullExpression(x), and x <> NULL wraps that in DbIsNullExpression, the
      // node CommandTextBuilder writes as NOT.
      result = expression.IsKind(DbExpressionKind.Equals) ? isNull : new DbIsNullExpression(isNull);
    }

    /// <summary>
    /// A predicate compared with a Boolean constant is the predicate itself or its negation.
    /// </summary>
    internal void VisitBinaryExpressionTypeComparison(ComparisonExpression expression, ref DbExpression result)
    {
      if (!expression.IsAnyKind(DbExpressionKind.Equals, DbExpressionKind.NotEquals))
        return;
      bool value;
      DbExpression predicate;
      // A Boolean constant on the right is tried before one on the left, and the other side must
      // be one of the predicate node types listed in IsPredicate.
      if (expression.Right().TryGetBoolean(out value) && IsPredicate(expression.Left()))
        predicate = expression.Left();
      else if (expression.Left().TryGetBoolean(out value) && IsPredicate(expression.Right()))
        predicate = expression.Right();
      else
        return;
      if (expression.IsKind(DbExpressionKind.NotEquals))
        value = !value;
      // NotEquals flips the constant. So (a > b) <> true gives value false and the result
      // DbIsNullExpression(a > b), while (a > b) = true gives the comparison a > b itself.
      result = value ? predicate : new DbIsNullExpression(predicate);
    }

    private static bool IsPredicate(DbExpression expression)
    {
      return expression is ComparisonExpression || expression is PredicateExpression || expression is LikeExpression ||
        expression is IsNullExpression || expression is DbIsNullExpression || expression is IsEmptyExpression;
    }

    /// <summary>
    /// A parameter without a known kind takes the kind and type code of the other operand.
    /// </summary>
    internal void VisitBinaryExpressionUpdatePrimitiveType(ref ComparisonExpression expression, ref DbExpression result)
    {
      ParameterReferenceExpression left = expression.Left() as ParameterReferenceExpression;
      ParameterReferenceExpression right = expression.Right() as ParameterReferenceExpression;
      // Both specs are read before either parameter changes, so when both sides are untyped
      // parameters, each takes the other's original spec.
      TypeFacetBase leftType = expression.Left().ToSpec();
      TypeFacetBase rightType = expression.Right().ToSpec();
      // Parameter nodes are shared by name, so the kind and size set here apply everywhere that
      // parameter appears, and only the first comparison that finds it still Default sets them.
      if (left != null && left.PrimitiveType() == PrimitiveTypeKind.Default && rightType != null)
      {
        left.SetPrimitiveType(rightType.PrimitiveTypeKind);
        left.SetSize(rightType.DatabaseSpecificType);
      }
      if (right != null && right.PrimitiveType() == PrimitiveTypeKind.Default && leftType != null)
      {
        right.SetPrimitiveType(leftType.PrimitiveTypeKind);
        right.SetSize(leftType.DatabaseSpecificType);
      }
    }

    /// <summary>
    /// The comparison stays the result unless an earlier step replaced it.
    /// </summary>
    internal void ApplyVisitBinaryExpressionNewPrimitiveType(ComparisonExpression expression, ref DbExpression result)
    {
      // The earlier steps write result only when they replace the comparison, so a result that is
      // still null means no rewrite applied.
      if (result == null)
        result = expression;
    }

    #endregion

    #region Framework nodes

    private List<DbExpression> VisitList(IEnumerable<FrameworkExpression> expressions)
    {
      // Order is kept, which keeps CASE conditions paired with their results and function
      // arguments in position.
      return expressions.Select(e => e.Accept(this)).ToList();
    }

    private ExpressionBinding Bind(DbExpressionBinding binding)
    {
      return new ExpressionBinding(binding.Expression.Accept(this), binding.VariableName);
    }

    private List<SortClause> Sort(IList<DbSortClause> keys)
    {
      return keys.Select(k => new SortClause(k.Expression.Accept(this), k.Ascending, k.Collation)).ToList();
    }

    public override DbExpression Visit(FrameworkExpression expression)
    {
      // Every framework node without its own override ends up here; DbRefKeyExpression is
      // forwarded here too, so it also throws.
      throw new NotSupportedException(string.Format("The expression kind '{0}' is not supported.", expression.ExpressionKind));
    }

    public override DbExpression Visit(DbAndExpression expression)
    {
      return new AndExpression(expression.Left.Accept(this), expression.Right.Accept(this));
    }

    public override DbExpression Visit(System.Data.Common.CommandTrees.DbOrExpression expression)
    {
      return new Devart.Common.Entity.DbOrExpression(expression.Left.Accept(this), expression.Right.Accept(this));
    }

    public override DbExpression Visit(DbNotExpression expression)
    {
      // NOT becomes DbIsNullExpression around the translated argument, the form CommandTextBuilder
      // writes as (NOT ...).
      return new Devart.Common.Entity.DbIsNullExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(System.Data.Common.CommandTrees.DbIsNullExpression expression)
    {
      return new IsNullExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(DbComparisonExpression expression)
    {
      // The kind is matched by enum name, not by numeric value, so each framework comparison name
      // must exist in the provider's DbExpressionKind, or Enum.Parse throws ArgumentException.
      DbExpressionKind comparisonKind = (DbExpressionKind)Enum.Parse(typeof(DbExpressionKind), expression.ExpressionKind.ToString());
      return RewriteExpression(new ComparisonExpression(comparisonKind, expression.Left.Accept(this), expression.Right.Accept(this)));
    }

    public override DbExpression Visit(DbArithmeticExpression expression)
    {
      DbExpressionKind arithmeticKind = (DbExpressionKind)Enum.Parse(typeof(DbExpressionKind), expression.ExpressionKind.ToString());
      List<DbExpression> arguments = VisitList(expression.Arguments);
      if (arithmeticKind == DbExpressionKind.UnaryMinus)
      {
        // -x is written as 0 - x.
        int hash;
        // The zero takes the store type of the result, so -x with an Int32 result becomes Minus(an
        // Int32 constant 0, x).
        PrimitiveTypeKind typeKind = TypeOf(expression.ResultType, out hash);
        return new TypedPairExpression(DbExpressionKind.Minus, new ConstantExpression(0, typeKind, hash), arguments[0]);
      }
      // Every other arithmetic kind is treated as binary and uses the first two arguments.
      return new TypedPairExpression(arithmeticKind, arguments[0], arguments[1]);
    }

    public override DbExpression Visit(DbConstantExpression expression)
    {
      int hash;
      PrimitiveTypeKind typeKind = TypeOf(expression.ResultType, out hash);
      return new ConstantExpression(expression.Value, typeKind, hash);
    }

    public override DbExpression Visit(DbNullExpression expression)
    {
      int hash;
      PrimitiveTypeKind typeKind = TypeOf(expression.ResultType, out hash);
      return new NullExpression(typeKind, hash);
    }

    /// <summary>
    /// One node per parameter name; the node is shared by every place the parameter is used.
    /// </summary>
    public override DbExpression Visit(DbParameterReferenceExpression expression)
    {
      ParameterReferenceExpression result;
      // The first reference decides the node's kind and hash; later references with the same name
      // reuse that node, whatever their own result type.
      if (!parameters.TryGetValue(expression.ParameterName, out result))
      {
        int hash;
        PrimitiveTypeKind typeKind = TypeOf(expression.ResultType, out hash);
        result = new ParameterReferenceExpression(expression.ParameterName, typeKind, hash);
        parameters.Add(expression.ParameterName, result);
        parameterList.Add(result);
      }
      return result;
    }

    public override DbExpression Visit(System.Data.Common.CommandTrees.DbCastExpression expression)
    {
      int hash;
      PrimitiveTypeKind typeKind = TypeOf(expression.ResultType, out hash);
      return new global::DbCastExpression(expression.Argument.Accept(this), typeKind, hash);
    }

    public override DbExpression Visit(DbCaseExpression expression)
    {
      return RewriteCase(expression);
    }

    internal DbExpression VisitDbCaseExpression(DbCaseExpression expression)
    {
      // The When and Then lists are translated separately but each in its original order, so the
      // i-th condition stays paired with the i-th result.
      return new DbCaseExpressionEx(VisitList(expression.When), VisitList(expression.Then), expression.Else.Accept(this));
    }

    public override DbExpression Visit(System.Data.Common.CommandTrees.DbLikeExpression expression)
    {
      // Pattern, escape and argument are translated in that order, so parameters first seen here
      // enter the parameter list in that order too.
      DbLikeExpressionEx result = RewriteLike(expression.Pattern.Accept(this), expression.Escape.Accept(this), expression.Argument.Accept(this));
      // The case-insensitive rewrite is applied only when the registered command provider reports
      // it, and this setting is read for every LIKE.
      if (ProviderRegistry.CommandProvider().GetCaseInsensitiveLike())
        result = RewriteLikeOperator(result);
      return result;
    }

    public override DbExpression Visit(DbFunctionExpression expression)
    {
      return RewriteFunction(expression);
    }

    /// <summary>
    /// A function call: its namespace (Edm for canonical functions, the provider's for store
    /// functions), its store name and the kind of its result.
    /// </summary>
    internal DbExpression VisitDbFunctionExpression(DbFunctionExpression expression)
    {
      EdmFunction function = expression.Function;
      int hash;
      PrimitiveTypeKind typeKind = function.ReturnParameter == null ? PrimitiveTypeKind.Default : TypeOf(function.ReturnParameter.TypeUsage, out hash);
      MetadataProperty storeName;
      // When the store name attribute is set and non-null, it replaces the model name both in the
      // node and in the LIKE check below.
      string name = function.MetadataProperties.TryGetValue("StoreFunctionNameAttribute", false, out storeName) && storeName.Value != null ? (string)storeName.Value : function.Name;
      string functionNamespace = function.NamespaceName;
      LikeOperator likeOperator;
      List<DbExpression> arguments = VisitList(expression.Arguments);
      // A non-Edm function with two arguments whose upper-cased name TryParseLikeOperator accepts
      // becomes a LIKE node with a String NULL escape: a store function like(a, 'x%') gives
      // DbLikeExpressionEx(a, 'x%', NULL).
      if (functionNamespace != "Edm" && arguments.Count == 2 && TryParseLikeOperator(name.ToUpperInvariant(), out likeOperator))
      {
        DbLikeExpressionEx like = new DbLikeExpressionEx(arguments[0], arguments[1], new NullExpression(PrimitiveTypeKind.String, 0));
        like.SetLikeOperator(likeOperator);
        return like;
      }
      // Other calls keep their namespace, store name and result kind, and their translated
      // arguments are appended in order.
      EdmPrimitiveType result = EdmPrimitiveType.Create(functionNamespace, name, typeKind);
      result.GetArguments().AddRange(arguments);
      return result;
    }

    public override DbExpression Visit(DbNewInstanceExpression expression)
    {
      return RewriteNewInstance(expression);
    }

    internal DbExpression VisitDbNewInstanceExpression(DbNewInstanceExpression expression)
    {
      // Row constructors pair the i-th argument with the i-th row property, so the property names
      // become the binding names.
      RowType row = expression.ResultType.EdmType as RowType;
      if (row != null)
      {
        List<ExpressionBinding> initializers = new List<ExpressionBinding>();
        for (int i = 0; i < row.Properties.Count; i++)
          initializers.Add(new ExpressionBinding(expression.Arguments[i].Accept(this), row.Properties[i].Name));
        return new DbNewInstanceExpressionEx(initializers);
      }
      if (expression.ResultType.EdmType is CollectionType)
      {
        // Each collection element is bound under the fixed name X.
        return new NewCollectionExpression(expression.Arguments.Select(a => new ExpressionBinding(a.Accept(this), "X")).ToList());
      }
      // Any other result type throws.
      throw new NotSupportedException(string.Format("New instances of type '{0}' are not supported.", expression.ResultType));
    }

    public override DbExpression Visit(DbPropertyExpression expression)
    {
      return new PropertyExpression(expression.Property, expression.Instance.Accept(this));
    }

    public override DbExpression Visit(DbVariableReferenceExpression expression)
    {
      return new VariableReferenceExpression(expression.VariableName);
    }

    public override DbExpression Visit(DbScanExpression expression)
    {
      // The scanned entity set is kept as the node's target, and CommandTextBuilder reads the
      // table and schema names from it.
      return new NullaryExpression(expression.Target);
    }

    public override DbExpression Visit(DbFilterExpression expression)
    {
      return new FilterExpression(Bind(expression.Input), expression.Predicate.Accept(this));
    }

    public override DbExpression Visit(DbProjectExpression expression)
    {
      return new ProjectExpression(Bind(expression.Input), expression.Projection.Accept(this));
    }

    public override DbExpression Visit(DbSortExpression expression)
    {
      return new SortByExpression(Bind(expression.Input), Sort(expression.SortOrder));
    }

    public override DbExpression Visit(DbSkipExpression expression)
    {
      // Skip carries its input, its sort order and the translated count into a single
      // DbSelectExpression.
      return new DbSelectExpression(Bind(expression.Input), Sort(expression.SortOrder), expression.Count.Accept(this));
    }

    public override DbExpression Visit(System.Data.Common.CommandTrees.DbLimitExpression expression)
    {
      return new Devart.Common.Entity.DbLimitExpression(expression.Argument.Accept(this), expression.Limit.Accept(this));
    }

    public override DbExpression Visit(DbJoinExpression expression)
    {
      // Join kinds are told apart by parsing the framework kind name, the same way as comparisons.
      DbExpressionKind joinKind = (DbExpressionKind)Enum.Parse(typeof(DbExpressionKind), expression.ExpressionKind.ToString());
      return new JoinClauseExpression(joinKind, Bind(expression.Left), Bind(expression.Right), expression.JoinCondition.Accept(this));
    }

    public override DbExpression Visit(DbCrossJoinExpression expression)
    {
      return new CrossJoinExpression(expression.Inputs.Select(Bind).ToList());
    }

    public override DbExpression Visit(System.Data.Common.CommandTrees.DbApplyExpression expression)
    {
      DbExpressionKind applyKind = (DbExpressionKind)Enum.Parse(typeof(DbExpressionKind), expression.ExpressionKind.ToString());
      return new Devart.Common.Entity.DbApplyExpression(applyKind, Bind(expression.Input), Bind(expression.Apply));
    }

    public override DbExpression Visit(DbDistinctExpression expression)
    {
      return new DistinctExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(DbElementExpression expression)
    {
      return new ElementExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(DbIsEmptyExpression expression)
    {
      return new IsEmptyExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(DbUnionAllExpression expression)
    {
      return RewriteUnionAll(expression);
    }

    internal DbExpression VisitDbUnionAllExpression(DbUnionAllExpression expression)
    {
      return new DbUnionAllExpressionEx(expression.Left.Accept(this), expression.Right.Accept(this));
    }

    public override DbExpression Visit(DbIntersectExpression expression)
    {
      return new IntersectExpression(expression.Left.Accept(this), expression.Right.Accept(this));
    }

    public override DbExpression Visit(DbExceptExpression expression)
    {
      return new ExceptExpression(expression.Left.Accept(this), expression.Right.Accept(this));
    }

    public override DbExpression Visit(DbGroupByExpression expression)
    {
      // The result must be a collection of rows, or the casts throw. Keys take the row property
      // names by position, so keys (City, Year) are bound under the row's first two property
      // names.
      RowType row = (RowType)((CollectionType)expression.ResultType.EdmType).TypeUsage.EdmType;
      List<ExpressionBinding> keys = new List<ExpressionBinding>();
      for (int i = 0; i < expression.Keys.Count; i++)
        keys.Add(new ExpressionBinding(expression.Keys[i].Accept(this), row.Properties[i].Name));
      List<AggregateExpression> aggregates = new List<AggregateExpression>();
      foreach (DbAggregate aggregate in expression.Aggregates)
      {
        DbFunctionAggregate functionAggregate = aggregate as DbFunctionAggregate;
        // Only function aggregates are supported; any other aggregate type stops the translation.
        if (functionAggregate == null)
          throw new NotSupportedException("Group aggregates are not supported.");
        int hash;
        PrimitiveTypeKind typeKind = TypeOf(aggregate.ResultType, out hash);
        // Aggregates use the function's model namespace and name, without the store-name lookup
        // that plain function calls get, together with the kind of the aggregate's result type.
        EdmPrimitiveType function = EdmPrimitiveType.Create(functionAggregate.Function.NamespaceName, functionAggregate.Function.Name, typeKind);
        aggregates.Add(new AggregateExpression(function, functionAggregate.Distinct, VisitList(aggregate.Arguments)));
      }
      // The group binding keeps both the element variable name and the group variable name of the
      // input.
      GroupExpressionBinding input = new GroupExpressionBinding(expression.Input.Expression.Accept(this), expression.Input.VariableName, expression.Input.GroupVariableName);
      return new DatabaseTypeCode(input, keys, aggregates);
    }

    public override DbExpression Visit(DbQuantifierExpression expression)
    {
      // Any and All over a store query: EXISTS of the filtered input (All as NOT EXISTS of the
      // negated predicate).
      ExpressionBinding input = Bind(expression.Input);
      DbExpression predicate = expression.Predicate.Accept(this);
      if (expression.ExpressionKind == System.Data.Common.CommandTrees.DbExpressionKind.All)
        return new IsEmptyExpression(new FilterExpression(input, new Devart.Common.Entity.DbIsNullExpression(predicate)));
      return new Devart.Common.Entity.DbIsNullExpression(new IsEmptyExpression(new FilterExpression(input, predicate)));
    }

    public override DbExpression Visit(DbIsOfExpression expression)
    {
      // The last argument is true only for the IsOfOnly kind; OfType below does the same with
      // OfTypeOnly.
      return new IsOfExpression(expression.Argument.Accept(this), expression.OfType, expression.ExpressionKind == System.Data.Common.CommandTrees.DbExpressionKind.IsOfOnly);
    }

    public override DbExpression Visit(DbOfTypeExpression expression)
    {
      return new OfTypeExpression(expression.Argument.Accept(this), expression.OfType, expression.ExpressionKind == System.Data.Common.CommandTrees.DbExpressionKind.OfTypeOnly);
    }

    public override DbExpression Visit(DbTreatExpression expression)
    {
      return new TreatExpression(expression.Argument.Accept(this), expression.ResultType);
    }

    public override DbExpression Visit(DbDerefExpression expression)
    {
      return new DerefExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(DbEntityRefExpression expression)
    {
      return new EntityRefExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(DbRefExpression expression)
    {
      return new RefExpression(expression.Argument.Accept(this));
    }

    public override DbExpression Visit(DbRefKeyExpression expression)
    {
      return Visit((FrameworkExpression)expression);
    }

    public override DbExpression Visit(DbRelationshipNavigationExpression expression)
    {
      // Only the navigation source is carried over into the node.
      return new RelationshipExpression(expression.NavigationSource.Accept(this));
    }

    #endregion
  }

  /// <summary>
  /// What translation found out about a query: the number of its parameters.
  /// </summary>
  internal class QueryOptions
  {
    /// <summary>
    /// Written by CommandTreeTranslator.Complete as the size of its parameter list.
    /// </summary>
    private int parameterCount;

    public int ParameterCount
    {
      get { return parameterCount; }
      set { parameterCount = value; }
    }
  }
}
