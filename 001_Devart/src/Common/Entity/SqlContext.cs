/*
 * Turns a query tree into one SQL string. GenerateSql sends the root through the type dispatch in
 * Visit, and each handler returns either a fragment builder or a SelectStatement that outer
 * handlers extend. Relational handlers share one pattern: visit the input, wrap it as a subquery
 * when CanOptimizeOrderLimit refuses the new clause, push the statement and a name scope, declare
 * the input variable, write the clause, then pop both. Joins share isParentAJoinStack and a
 * per-statement record of FROM names, so nested joins land in one FROM. Text is written only at
 * the end, through an IndentedSqlWriter.
 */
using System;
using System.Collections.Generic;
using System.Data.Metadata.Edm;
using System.Globalization;
using System.Text;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Writes SQL from the provider's own query tree. Every relational node gives a SELECT
  /// statement; a node whose clauses do not fit the statement of its input wraps that statement
  /// as a subquery. Names in scope (extents, joins, subqueries) live in the symbol table, and the
  /// statements being built in the select statement stack. Provider-specific parts (LIMIT/OFFSET,
  /// APPLY, casts, LIKE operators, quoting, literals and functions) come from the subclass.
  /// </summary>
  internal abstract class SqlContext : SqlNodeVisitor<IExpressionVisitorHandler>
  {
    private ServerVersionBase serverVersion;
    /// <summary>
    /// Holds the statements under construction, innermost on top. Relational handlers push their
    /// statement while they write its clauses, so ResolveSymbol can mark the names the top
    /// statement uses. A join that is an input of another join writes into the statement on top
    /// instead of starting its own.
    /// </summary>
    protected Stack<SelectStatement> selectStatementStack = new Stack<SelectStatement>();
    /// <summary>
    /// Holds the name scopes. Each relational handler pushes one, declares its input variable (and,
    /// for a grouping, its group variable) in it, and pops it after writing its clause, so a
    /// variable is visible only inside the node that binds it.
    /// </summary>
    protected NameScopeStack symbolTable = new NameScopeStack();
    /// <summary>
    /// Has one entry per pending input visit: false when VisitInputExpression visits an input, and
    /// whether the input is itself a join when ProcessJoinInputResult visits it.
    /// VisitJoinExpression reads the top to choose between writing into the parent's statement and
    /// building a new one.
    /// </summary>
    private Stack<bool> isParentAJoinStack = new Stack<bool>();
    /// <summary>
    /// Both alias tables compare keys ignoring case, so "Orders" and "ORDERS" share one suffix
    /// counter.
    /// </summary>
    private Dictionary<string, int> allExtentNames = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, int> allColumnNames = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
    private List<string> optionalParameters = new List<string>();
    /// <summary>
    /// FunctionTranslator() creates this on first use and keeps it for the life of this context.
    /// </summary>
    private DbFunctionTranslator functionTranslator;

    protected SqlContext(ServerVersionBase serverVersion)
    {
      this.serverVersion = serverVersion;
    }

    #region Provider parts

    /// <summary>
    /// These are the provider hooks. Go by the return types rather than the names: CreateFragment
    /// gives a new empty SelectStatement, CreateSqlWriter the function translator,
    /// GetFunctionDefinitions the literal formatter and GetProviderMapping the identifier quoter.
    /// </summary>
    protected abstract SelectStatement CreateFragment();
    protected abstract DbFunctionTranslator CreateSqlWriter();
    protected abstract LiteralFormatterBase GetFunctionDefinitions();
    protected abstract IdentifierQuoter GetProviderMapping();
    /// <summary>
    /// Decides whether VisitFunctionCall joins the arguments with the concatenation operator
    /// instead of calling the function translator.
    /// </summary>
    protected abstract bool IsConcatFunction(DbExpression gf);
    /// <summary>
    /// The value is either the text "NULL" (for a null constant) or the SQL fragment of a cast
    /// operand. The node itself is passed as the type information.
    /// </summary>
    protected abstract void WriteCast(SqlFragmentBuilder builder, object value, TypeFacetBase dbExpr);
    protected abstract void WriteCollation(SqlFragmentBuilder builder, string ss);
    protected abstract void WriteLikeOperator(SqlFragmentBuilder builder, LikeExpression likeOperator);
    /// <summary>
    /// Visit reaches VisitApplyExpression directly for apply nodes and VisitNullConstant for null
    /// nodes. VisitLimitExpression2 and VisitSelect forward to the limit and scan hooks.
    /// VisitExpressionEnsureSelect casts the limit and scan results to SelectStatement, so those
    /// two hooks must return one.
    /// </summary>
    public abstract IExpressionVisitorHandler VisitApplyExpression(DbApplyExpression dbCrossApplyExpression);
    public abstract IExpressionVisitorHandler VisitLimitExpression(DbLimitExpression dbLimitExpression);
    public abstract IExpressionVisitorHandler VisitNullConstant(NullExpression dbNullExpression);
    public abstract IExpressionVisitorHandler VisitScanExpression(DbSelectExpression dbProjectExpression);

    #endregion

    #region State

    internal ServerVersionBase GetServerVersion()
    {
      return serverVersion;
    }

    /// <summary>
    /// Extent aliases used so far, with the last numeric suffix given to each.
    /// </summary>
    internal Dictionary<string, int> h()
    {
      return allExtentNames;
    }

    /// <summary>
    /// Column aliases used so far, with the last numeric suffix given to each.
    /// </summary>
    internal Dictionary<string, int> i()
    {
      return allColumnNames;
    }

    /// <summary>
    /// Longest identifier the server keeps (PostgreSQL cuts names at 63 bytes).
    /// </summary>
    internal int q()
    {
      return 63;
    }

    internal IdentifierQuoter t()
    {
      // Calls GetProviderMapping anew on each use. It is used for every schema, table, column and
      // alias name written here.
      return GetProviderMapping();
    }

    /// <summary>
    /// Parameters the SQL no longer uses (their values were written as literals); the command
    /// builder removes them from the command.
    /// </summary>
    public List<string> OptionalParameters()
    {
      return optionalParameters;
    }

    /// <summary>
    /// VisitConstant uses this for every non-null constant.
    /// </summary>
    internal LiteralFormatterBase GetLiteralFormatter()
    {
      return GetFunctionDefinitions();
    }

    internal SqlFragmentBuilder NewSqlFragment()
    {
      return new SqlFragmentBuilder(this);
    }

    private DbFunctionTranslator FunctionTranslator()
    {
      // The first function call or aggregate creates the translator, and later calls reuse it.
      if (functionTranslator == null)
        functionTranslator = CreateSqlWriter();
      return functionTranslator;
    }

    /// <summary>
    /// A string literal: single quotes, a quote inside doubled.
    /// </summary>
    internal static string AtomizeString(string value)
    {
      // A null value gives the bare keyword. Otherwise a quote is doubled, e.g. O'Brien becomes
      // 'O''Brien'.
      if (value == null)
        return "NULL";
      return "'" + value.Replace("'", "''") + "'";
    }

    #endregion

    #region Entry

    /// <summary>
    /// SQL text of a query tree; items gets the result type of each output column in order.
    /// </summary>
    public string GenerateSql(QueryCommandTree tree, out List<TypeFacetBase> items)
    {
      // A relational root becomes a full statement and supplies the column types. Any other root
      // is a scalar written as SELECT followed by its SQL, with no FROM, e.g. a comparison of
      // parameters a and b gives SELECT (:a = :b).
      IExpressionVisitorHandler result;
      SelectStatement statement = null;
      if (IsRelational(tree.Root()))
      {
        statement = VisitExpressionEnsureSelect(tree.Root(), true);
        result = statement;
      }
      else
      {
        SqlFragmentBuilder scalar = NewSqlFragment();
        scalar.AppendFragment("SELECT ");
        scalar.AppendFragment(tree.Root().Accept(this));
        result = scalar;
      }
      // Only a relational root reports column types, and a scalar root gets an empty list.
      items = statement != null ? statement.Items : new List<TypeFacetBase>();

      StringBuilder sb = new StringBuilder(1024);
      // No SQL text exists before this point: the whole tree has been visited into builders and
      // statements. Only now does the result write itself, with this context passed along.
      using (IndentedSqlWriter writer = new IndentedSqlWriter(sb))
      {
        result.Handle(writer, this);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Decides which roots take the statement path. DatabaseTypeCode is the grouping node here (see
    /// VisitNewInstance), and set operations and inline collections count as relational too.
    /// </summary>
    private static bool IsRelational(DbExpression e)
    {
      return e is NullaryExpression || e is FilterExpression || e is ProjectExpression || e is SortByExpression ||
        e is DbLimitExpression || e is DbSelectExpression || e is JoinClauseExpression || e is CrossJoinExpression ||
        e is DbApplyExpression || e is DistinctExpression || e is DatabaseTypeCode || e is SetOperationExpression ||
        e is ExceptExpression || e is NewCollectionExpression;
    }

    #endregion

    #region Dispatch

    /// <summary>
    /// Type tests run top to bottom and the first match wins, so a node type derived from another
    /// listed type must be tested before it. Handler names do not follow node names, so go by the
    /// parameter type: e.g. VisitSort writes DISTINCT and VisitNewInstance writes GROUP BY. Any
    /// type not listed ends in VisitGeneric, which throws NotSupportedException.
    /// </summary>
    public override IExpressionVisitorHandler Visit(DbExpression e)
    {
      if (e is PropertyExpression) return VisitPropertyPredicate((PropertyExpression)e);
      if (e is ParameterReferenceExpression) return VisitParameterPredicate((ParameterReferenceExpression)e);
      if (e is ComparisonExpression) return VisitNavigationPredicate((ComparisonExpression)e);
      if (e is LikeExpression) return VisitWrappedPredicate((LikeExpression)e);
      if (e is DbApplyExpression) return VisitApplyExpression((DbApplyExpression)e);
      if (e is CrossJoinExpression) return VisitScan((CrossJoinExpression)e);
      if (e is DerefExpression) return VisitProject((DerefExpression)e);
      if (e is DistinctExpression) return VisitSort((DistinctExpression)e);
      if (e is ElementExpression) return VisitLimit((ElementExpression)e);
      if (e is EntityRefExpression) return VisitDistinct((EntityRefExpression)e);
      if (e is ExceptExpression) return VisitUnion((ExceptExpression)e);
      if (e is FunctionExpression) return VisitFunction((FunctionExpression)e);
      if (e is DatabaseTypeCode) return VisitNewInstance((DatabaseTypeCode)e);
      if (e is IntersectExpression) return VisitBinary((IntersectExpression)e);
      if (e is IsEmptyExpression) return VisitUnary((IsEmptyExpression)e);
      if (e is IsOfExpression) return VisitCase((IsOfExpression)e);
      if (e is ConstantValueExpression) return VisitConstant((ConstantValueExpression)e);
      if (e is DbLimitExpression) return VisitLimitExpression2((DbLimitExpression)e);
      if (e is NewCollectionExpression) return VisitInline((NewCollectionExpression)e);
      if (e is OfTypeExpression) return VisitJoin((OfTypeExpression)e);
      if (e is FilterExpression) return VisitFilter((FilterExpression)e);
      if (e is RefExpression) return VisitGroupBy((RefExpression)e);
      if (e is RelationshipExpression) return VisitHaving((RelationshipExpression)e);
      if (e is ObjectExpression) return VisitLiteral((ObjectExpression)e);
      if (e is DbSelectExpression) return VisitSelect((DbSelectExpression)e);
      if (e is SkipExpression) return VisitNullCheck((SkipExpression)e);
      if (e is XorExpression) return VisitAlias((XorExpression)e);
      if (e is SetOperationExpression) return VisitSetOperation((SetOperationExpression)e);
      if (e is TreatExpression) return VisitReference((TreatExpression)e);
      if (e is VariableExpression) return VisitOrder((VariableExpression)e);
      if (e is NullaryExpression) return VisitTypeCheck((NullaryExpression)e);
      if (e is PredicateExpression) return VisitComparison((PredicateExpression)e);
      if (e is NullExpression) return VisitNullConstant((NullExpression)e);
      if (e is ProjectExpression) return VisitProjection((ProjectExpression)e);
      if (e is JoinClauseExpression) return VisitCrossJoin((JoinClauseExpression)e);
      if (e is SortByExpression) return VisitSortBy((SortByExpression)e);
      if (e is VariableReferenceExpression) return VisitVariableReference((VariableReferenceExpression)e);
      if (e is FunctionExpressionInfo) return VisitFunctionCall((FunctionExpressionInfo)e);
      if (e is CaseExpression) return VisitCaseWhen((CaseExpression)e);
      if (e is DbCastExpression) return VisitCast((DbCastExpression)e);
      if (e is CastExpression) return VisitCast((CastExpression)e);
      if (e is IsNullExpression) return VisitIsNull((IsNullExpression)e);
      if (e is DbIsNullExpression) return VisitNot((DbIsNullExpression)e);
      if (e is TypedPairExpression) return VisitArithmetic((TypedPairExpression)e);
      return VisitGeneric(e);
    }

    #endregion

    #region Scalars

    /// <summary>
    /// A property of a bound variable is "alias"."column"; a property of a join variable names
    /// one of the join's inputs, whose own property is then written.
    /// </summary>
    public virtual IExpressionVisitorHandler VisitPropertyPredicate(PropertyExpression expression)
    {
      // ResolveSymbol gives the FROM name that the instance stands for. It gives null when the
      // instance is neither a bound variable nor a member of a join name.
      NameEntry symbol = ResolveSymbol(expression.Instance);
      if (symbol != null)
      {
        // A join name (EntityMemberGroup) is not a table: the property picks one of the joined
        // inputs, and that input's entry is returned as it is so the enclosing property access can
        // write its column. E.g. with j bound to a join of a and b, j.b.Name first resolves j.b to
        // b's entry, then writes b's alias, a dot and the quoted Name.
        EntityMemberGroup group = symbol as EntityMemberGroup;
        if (group != null)
        {
          NameEntry member;
          if (group.GetMembersByName().TryGetValue(expression.PropertyName, out member))
            return member;
        }
        SqlFragmentBuilder result = NewSqlFragment();
        result.AppendFragment(symbol);
        result.AppendFragment(".");
        result.AppendFragment(t().c(expression.PropertyName));
        return result;
      }
      // The instance has no name in scope (e.g. it is a nested expression), so its own SQL is
      // written before the dot.
      SqlFragmentBuilder nested = NewSqlFragment();
      nested.AppendFragment(expression.Instance.Accept(this));
      nested.AppendFragment(".");
      nested.AppendFragment(t().c(expression.PropertyName));
      return nested;
    }

    private NameEntry ResolveSymbol(DbExpression instance)
    {
      VariableReferenceExpression variable = instance as VariableReferenceExpression;
      if (variable != null)
      {
        NameEntry symbol = symbolTable.Lookup(variable.Name());
        // Marks the name as used by the statement being built. Outside any statement, nothing is
        // marked.
        if (symbol != null && selectStatementStack.Count > 0)
          selectStatementStack.Peek().ReferencedItems[symbol] = true;
        return symbol;
      }
      PropertyExpression property = instance as PropertyExpression;
      if (property != null)
      {
        // The recursion handles chains of join names, e.g. j.k.a when k is itself a join folded
        // into j. A null result means the instance names nothing in scope.
        EntityMemberGroup group = ResolveSymbol(property.Instance) as EntityMemberGroup;
        NameEntry member;
        if (group != null && group.GetMembersByName().TryGetValue(property.PropertyName, out member))
          return member;
      }
      return null;
    }

    public virtual IExpressionVisitorHandler VisitVariableReference(VariableReferenceExpression expression)
    {
      NameEntry symbol = symbolTable.Lookup(expression.Name());
      // The node that binds a variable must declare it first (through AddFromSymbol, a grouping or
      // a join input). A reference outside that node's scope throws.
      if (symbol == null)
        throw new InvalidOperationException(string.Format("Unknown variable '{0}'.", expression.Name()));
      return symbol;
    }

    public virtual IExpressionVisitorHandler VisitParameterPredicate(ParameterReferenceExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      // Parameters use the colon prefix, e.g. p1 is written :p1.
      result.AppendFragment(":" + expression.ParameterName);
      return result;
    }

    public virtual IExpressionVisitorHandler VisitConstant(ConstantValueExpression expression)
    {
      // The cast throws InvalidCastException for a ConstantValueExpression that is not a
      // ConstantExpression. A null value goes through WriteCast with the text NULL and the
      // constant as type information, and other values go through the literal formatter.
      ConstantExpression constant = (ConstantExpression)expression;
      SqlFragmentBuilder result = NewSqlFragment();
      if (constant.Value == null)
        WriteCast(result, "NULL", constant);
      else
        result.AppendFragment(GetLiteralFormatter().FormatValue(constant));
      return result;
    }

    public virtual IExpressionVisitorHandler VisitNavigationPredicate(ComparisonExpression expression)
    {
      return TranslateComparison(expression);
    }

    internal IExpressionVisitorHandler TranslateComparison(ComparisonExpression expression)
    {
      string op;
      // Only the six comparison kinds are accepted, and any other kind throws
      // NotSupportedException. E.g. NotEquals(a, b) becomes (a <> b).
      switch (expression.ExpressionKind)
      {
        case DbExpressionKind.Equals: op = " = "; break;
        case DbExpressionKind.NotEquals: op = " <> "; break;
        case DbExpressionKind.GreaterThan: op = " > "; break;
        case DbExpressionKind.GreaterThanOrEquals: op = " >= "; break;
        case DbExpressionKind.LessThan: op = " < "; break;
        case DbExpressionKind.LessThanOrEquals: op = " <= "; break;
        default: throw new NotSupportedException(expression.ExpressionKind.ToString());
      }
      return Infix(expression.Left(), op, expression.Right());
    }

    public virtual IExpressionVisitorHandler VisitWrappedPredicate(LikeExpression expression)
    {
      return TranslateLike(expression);
    }

    internal IExpressionVisitorHandler TranslateLike(LikeExpression expression)
    {
      // The parentheses keep the whole test as one operand inside AND or OR. The subclass writes
      // the operator between argument and pattern. The escape is written only when it is present
      // and not a NullExpression.
      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment("(");
      result.AppendFragment(expression.Argument().Accept(this));
      WriteLikeOperator(result, expression);
      result.AppendFragment(expression.Pattern().Accept(this));
      if (expression.Escape() != null && !(expression.Escape() is NullExpression))
      {
        result.AppendFragment(" ESCAPE ");
        result.AppendFragment(expression.Escape().Accept(this));
      }
      result.AppendFragment(")");
      return result;
    }

    public virtual IExpressionVisitorHandler VisitComparison(PredicateExpression expression)
    {
      // The And kind gives AND, and every other kind, not only Or, gives OR.
      return Infix(expression.Left(), expression.IsKind(DbExpressionKind.And) ? " AND " : " OR ", expression.Right());
    }

    public virtual IExpressionVisitorHandler VisitNot(DbIsNullExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment("(NOT ");
      result.AppendFragment(expression.Operand().Accept(this));
      result.AppendFragment(")");
      return result;
    }

    public virtual IExpressionVisitorHandler VisitIsNull(IsNullExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment("(");
      result.AppendFragment(expression.Operand().Accept(this));
      result.AppendFragment(" IS NULL)");
      return result;
    }

    /// <summary>
    /// Arithmetic; string concatenation (Edm.Concat) is a function and goes through the function
    /// translator.
    /// </summary>
    public virtual IExpressionVisitorHandler VisitArithmetic(TypedPairExpression expression)
    {
      // The add, subtract, multiply and divide operators come from the registry's formatting
      // settings, while modulo is always written as %. Other kinds throw NotSupportedException.
      SqlFormattingSettings f = ProviderRegistry.ConnectionProvider();
      switch (expression.ExpressionKind)
      {
        case DbExpressionKind.Plus: return Infix(expression.Left(), f.AddOperator(), expression.Right());
        case DbExpressionKind.Minus: return Infix(expression.Left(), f.SubtractOperator(), expression.Right());
        case DbExpressionKind.Multiply: return Infix(expression.Left(), f.MultiplyOperator(), expression.Right());
        case DbExpressionKind.Divide: return Infix(expression.Left(), f.DivideOperator(), expression.Right());
        case DbExpressionKind.Modulo: return Infix(expression.Left(), " % ", expression.Right());
        default: throw new NotSupportedException(expression.ExpressionKind.ToString());
      }
    }

    /// <summary>
    /// Every binary form is fully parenthesized, so nesting never depends on SQL precedence:
    /// Or(Equals(a, b), Equals(c, d)) gives ((a = b) OR (c = d)).
    /// </summary>
    private SqlFragmentBuilder Infix(DbExpression left, string op, DbExpression right)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment("(");
      result.AppendFragment(left.Accept(this));
      result.AppendFragment(op);
      result.AppendFragment(right.Accept(this));
      result.AppendFragment(")");
      return result;
    }

    public virtual IExpressionVisitorHandler VisitCast(DbCastExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      // The operand's SQL fragment is passed as the value, and the subclass writes the cast around
      // it.
      WriteCast(result, expression.Operand().Accept(this), expression);
      return result;
    }

    public virtual IExpressionVisitorHandler VisitCast(CastExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      WriteCast(result, expression.Argument().Accept(this), expression);
      return result;
    }

    public virtual IExpressionVisitorHandler VisitCaseWhen(CaseExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment("CASE");
      // When and Then are paired by index and the loop runs over When, so Then needs at least as
      // many entries. Without an ELSE (null or NullExpression), SQL yields NULL for unmatched
      // rows. E.g. one branch and an else give CASE WHEN (x > y) THEN a ELSE b END.
      for (int i = 0; i < expression.When().Count; i++)
      {
        result.AppendFragment(" WHEN ");
        result.AppendFragment(expression.When()[i].Accept(this));
        result.AppendFragment(" THEN ");
        result.AppendFragment(expression.Then()[i].Accept(this));
      }
      if (expression.Else() != null && !(expression.Else() is NullExpression))
      {
        result.AppendFragment(" ELSE ");
        result.AppendFragment(expression.Else().Accept(this));
      }
      result.AppendFragment(" END");
      return result;
    }

    /// <summary>
    /// Canonical (Edm) functions and the provider's store functions through the function
    /// translator; Edm.Concat is written with the concatenation operator.
    /// </summary>
    public virtual IExpressionVisitorHandler VisitFunctionCall(FunctionExpressionInfo expression)
    {
      EdmPrimitiveType function = expression as EdmPrimitiveType;
      // The call counts as canonical only when the expression is an EdmPrimitiveType whose
      // database name is exactly "Edm". The flag is passed to the translator.
      bool isCanonical = function != null && function.GetDatabaseName() == "Edm";
      if (IsConcatFunction(expression))
      {
        SqlFragmentBuilder result = NewSqlFragment();
        result.AppendFragment("(");
        // The arguments are joined by the provider's concatenation operator inside one pair of
        // parentheses: three arguments give (a op b op c), and one argument gives (a).
        for (int i = 0; i < expression.Arguments().Count; i++)
        {
          if (i > 0)
            result.AppendFragment(ProviderRegistry.ConnectionProvider().ConcatOperator());
          result.AppendFragment(expression.Arguments()[i].Accept(this));
        }
        result.AppendFragment(")");
        return result;
      }
      return FunctionTranslator().Translate(expression, isCanonical);
    }

    public virtual IExpressionVisitorHandler VisitFunction(FunctionExpression expression)
    {
      return VisitFunctionCall(expression);
    }

    /// <summary>
    /// A type test is decided by the mapping's discriminator conditions, which the framework
    /// already put into the store tree; one that reaches SQL has no store form.
    /// </summary>
    public virtual IExpressionVisitorHandler VisitCase(IsOfExpression expression)
    {
      throw new NotSupportedException("IsOf is not supported in store queries.");
    }

    public virtual IExpressionVisitorHandler VisitReference(TreatExpression expression)
    {
      throw new NotSupportedException("Treat is not supported in store queries.");
    }

    public virtual IExpressionVisitorHandler VisitJoin(OfTypeExpression expression)
    {
      throw new NotSupportedException("OfType is not supported in store queries.");
    }

    public virtual IExpressionVisitorHandler VisitProject(DerefExpression expression)
    {
      // These node types have no SQL here. Each handler only forwards to VisitGeneric, so a
      // subclass can override one to support it.
      return VisitGeneric(expression);
    }

    public virtual IExpressionVisitorHandler VisitDistinct(EntityRefExpression expression)
    {
      return VisitGeneric(expression);
    }

    public virtual IExpressionVisitorHandler VisitGroupBy(RefExpression expression)
    {
      return VisitGeneric(expression);
    }

    public virtual IExpressionVisitorHandler VisitHaving(RelationshipExpression expression)
    {
      return VisitGeneric(expression);
    }

    public virtual IExpressionVisitorHandler VisitLiteral(ObjectExpression expression)
    {
      return VisitGeneric(expression);
    }

    public virtual IExpressionVisitorHandler VisitOrder(VariableExpression expression)
    {
      return VisitGeneric(expression);
    }

    public virtual IExpressionVisitorHandler VisitNullCheck(SkipExpression expression)
    {
      return VisitGeneric(expression);
    }

    public virtual IExpressionVisitorHandler VisitGeneric(DbExpression expression)
    {
      throw new NotSupportedException(string.Format("The expression kind '{0}' is not supported.", expression.ExpressionKind));
    }

    /// <summary>
    /// Element of a one-row subquery: (SELECT ...).
    /// </summary>
    public virtual IExpressionVisitorHandler VisitLimit(ElementExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment("(");
      result.AppendFragment(VisitExpressionEnsureSelect(expression.Operand(), true));
      result.AppendFragment(")");
      return result;
    }

    /// <summary>
    /// NOT EXISTS (SELECT ...).
    /// </summary>
    public virtual IExpressionVisitorHandler VisitUnary(IsEmptyExpression expression)
    {
      SqlFragmentBuilder result = NewSqlFragment();
      result.AppendFragment("NOT EXISTS (");
      result.AppendFragment(VisitExpressionEnsureSelect(expression.Operand(), false));
      result.AppendFragment(")");
      return result;
    }

    /// <summary>
    /// A limit or offset count: a constant is written as it is, anything else as its SQL.
    /// </summary>
    internal IExpressionVisitorHandler VisitCountExpression(DbExpression expression)
    {
      object value;
      // The constant test runs on the unwrapped expression. The invariant culture keeps the digits
      // independent of the current locale. Any non-constant count is written as its own SQL.
      if (expression.Unwrap().TryGetConstantValue(out value))
      {
        SqlFragmentBuilder result = NewSqlFragment();
        result.AppendFragment(Convert.ToString(value, CultureInfo.InvariantCulture));
        return result;
      }
      return expression.Accept(this);
    }

    /// <summary>
    /// Writes a value: SQL text as it is, a fragment by its SQL.
    /// </summary>
    internal void WriteValue(SqlFragmentBuilder builder, object value)
    {
      // A fragment stays a fragment and is written later with the rest. Anything else, such as a
      // number, is converted with the invariant culture, so 1.5 stays 1.5 even under a culture
      // that uses a decimal comma.
      IExpressionVisitorHandler fragment = value as IExpressionVisitorHandler;
      if (fragment != null)
        builder.AppendFragment(fragment);
      else
        builder.AppendFragment(Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    #endregion

    #region Relational nodes

    /// <summary>
    /// FROM "schema"."table" AS alias.
    /// </summary>
    public virtual IExpressionVisitorHandler VisitTypeCheck(NullaryExpression expression)
    {
      EntitySetBase extent = expression.Target();
      SqlFragmentBuilder result = NewSqlFragment();
      MetadataProperty definingQuery;
      // A defining query replaces the table, and its text is written unchanged in parentheses. The
      // false argument makes the property lookups case-sensitive.
      if (extent.MetadataProperties.TryGetValue("DefiningQuery", false, out definingQuery) && definingQuery.Value != null)
      {
        result.AppendFragment("(");
        result.AppendFragment((string)definingQuery.Value);
        result.AppendFragment(")");
        return result;
      }
      MetadataProperty schema;
      MetadataProperty table;
      // Schema is optional, and a missing or empty Table falls back to the set's name. E.g. Schema
      // "sales", no Table and set "Orders" give the quoted sales, a dot and the quoted Orders. The
      // AS alias is not written here; AddFromSymbol writes it in the node that consumes the scan.
      string schemaName = extent.MetadataProperties.TryGetValue("Schema", false, out schema) ? schema.Value as string : null;
      string tableName = extent.MetadataProperties.TryGetValue("Table", false, out table) ? table.Value as string : null;
      if (!string.IsNullOrEmpty(schemaName))
      {
        result.AppendFragment(t().c(schemaName));
        result.AppendFragment(".");
      }
      result.AppendFragment(t().c(string.IsNullOrEmpty(tableName) ? extent.Name : tableName));
      return result;
    }

    public virtual IExpressionVisitorHandler VisitFilter(FilterExpression expression)
    {
      NameEntry fromSymbol;
      // The input is visited first. If its statement already has a projection, grouping, limit or
      // DISTINCT, it is wrapped as a subquery and fromSymbol becomes the subquery's name.
      SelectStatement result = VisitInputExpression(expression.Input().Expression, expression.Input().VariableName, expression.Input().Expression, out fromSymbol);
      if (!CanOptimizeOrderLimit(result, DbExpressionKind.Filter))
        result = VisitInputExpression(result, expression.Input().VariableName, expression.Input().Expression, out fromSymbol);

      // The statement and scope are pushed before the predicate is written, so property references
      // resolve to the input's name and are marked on this statement. They are popped in reverse
      // order.
      selectStatementStack.Push(result);
      symbolTable.PushScope();
      AddFromSymbol(result, expression.Input().VariableName, fromSymbol);
      // A second filter on the same statement is ANDed to the first: Filter(Filter(T, p), q) gives
      // one WHERE p AND q.
      if (!result.WhereClause.IsEmpty())
        result.WhereClause.AppendFragment(" AND ");
      result.WhereClause.AppendFragment(expression.Predicate().Accept(this));
      symbolTable.PopScope();
      selectStatementStack.Pop();
      return result;
    }

    public virtual IExpressionVisitorHandler VisitProjection(ProjectExpression expression)
    {
      NameEntry fromSymbol;
      SelectStatement result = VisitInputExpression(expression.Input().Expression, expression.Input().VariableName, expression.Input().Expression, out fromSymbol);
      if (!CanOptimizeOrderLimit(result, DbExpressionKind.Project))
        result = VisitInputExpression(result, expression.Input().VariableName, expression.Input().Expression, out fromSymbol);

      selectStatementStack.Push(result);
      symbolTable.PushScope();
      AddFromSymbol(result, expression.Input().VariableName, fromSymbol);

      // A row constructor gives one column per initializer, named by that initializer. Any other
      // projection gives one column named C1. Items receives each column's type in select-list
      // order, and that is the list GenerateSql returns.
      DbNewInstanceExpressionEx row = expression.Projection() as DbNewInstanceExpressionEx;
      if (row != null)
      {
        bool first = true;
        foreach (ExpressionBinding column in row.GetInitializers())
        {
          if (!first)
            result.ProjectionClause.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
          first = false;
          result.ProjectionClause.AppendFragment(column.Expression.Accept(this));
          result.ProjectionClause.AppendFragment(" AS ");
          result.ProjectionClause.AppendFragment(t().c(column.VariableName));
          result.Items.Add(column.Expression.ToSpec());
        }
      }
      else
      {
        result.ProjectionClause.AppendFragment(expression.Projection().Accept(this));
        result.ProjectionClause.AppendFragment(" AS ");
        result.ProjectionClause.AppendFragment(t().c("C1"));
        result.Items.Add(expression.Projection().ToSpec());
      }
      symbolTable.PopScope();
      selectStatementStack.Pop();
      return result;
    }

    public virtual IExpressionVisitorHandler VisitSortBy(SortByExpression expression)
    {
      NameEntry fromSymbol;
      SelectStatement result = VisitInputExpression(expression.Input().Expression, expression.Input().VariableName, expression.Input().Expression, out fromSymbol);
      if (!CanOptimizeOrderLimit(result, DbExpressionKind.Sort))
        result = VisitInputExpression(result, expression.Input().VariableName, expression.Input().Expression, out fromSymbol);

      selectStatementStack.Push(result);
      symbolTable.PushScope();
      AddFromSymbol(result, expression.Input().VariableName, fromSymbol);
      // The keys go into this statement's ORDER BY. When the input statement is projected,
      // grouped, limited or DISTINCT, it is wrapped first, so the order applies to the outer
      // query.
      AddSortKeys(result.OrderByClause, expression.SortOrder());
      result.RequiresOrderBy = true;
      symbolTable.PopScope();
      selectStatementStack.Pop();
      return result;
    }

    /// <summary>
    /// The rows of its input without duplicates: SELECT DISTINCT.
    /// </summary>
    public virtual IExpressionVisitorHandler VisitSort(DistinctExpression expression)
    {
      // DISTINCT can be set on a projected statement, but a statement with ORDER BY or a limit is
      // first wrapped as a subquery named "distinct". That name is added to FROM but not declared
      // in any scope.
      SelectStatement result = VisitExpressionEnsureSelect(expression.Operand(), true);
      if (!CanOptimizeOrderLimit(result, DbExpressionKind.Distinct))
      {
        NameEntry fromSymbol;
        result = VisitInputExpression(result, "distinct", expression.Operand(), out fromSymbol);
        AddFromSymbol(result, "distinct", fromSymbol, false);
      }
      result.IsDistinct = true;
      return result;
    }

    public virtual IExpressionVisitorHandler VisitLimitExpression2(DbLimitExpression expression)
    {
      return VisitLimitExpression(expression);
    }

    public virtual IExpressionVisitorHandler VisitSelect(DbSelectExpression expression)
    {
      return VisitScanExpression(expression);
    }

    public virtual IExpressionVisitorHandler VisitScan(CrossJoinExpression expression)
    {
      return VisitJoinExpression(expression.Inputs(), DbExpressionKind.CrossJoin, "CROSS JOIN", null);
    }

    public virtual IExpressionVisitorHandler VisitCrossJoin(JoinClauseExpression expression)
    {
      // Only inner, left outer and full outer joins are accepted. The two bindings are joined, and
      // the condition follows ON.
      string joinString;
      switch (expression.ExpressionKind)
      {
        case DbExpressionKind.FullOuterJoin: joinString = "FULL OUTER JOIN"; break;
        case DbExpressionKind.InnerJoin: joinString = "INNER JOIN"; break;
        case DbExpressionKind.LeftOuterJoin: joinString = "LEFT OUTER JOIN"; break;
        default: throw new NotSupportedException(expression.ExpressionKind.ToString());
      }
      List<ExpressionBinding> inputs = new List<ExpressionBinding>() { expression.Left(), expression.Right() };
      return VisitJoinExpression(inputs, expression.ExpressionKind, joinString, expression.JoinCondition());
    }

    public virtual IExpressionVisitorHandler VisitNewInstance(DatabaseTypeCode expression)
    {
      NameEntry fromSymbol;
      GroupExpressionBinding input = expression.Input();
      SelectStatement result = VisitInputExpression(input.Expression(), input.VariableName(), input.Expression(), out fromSymbol);
      if (!CanOptimizeOrderLimit(result, DbExpressionKind.GroupBy))
        result = VisitInputExpression(result, input.VariableName(), input.Expression(), out fromSymbol);

      selectStatementStack.Push(result);
      symbolTable.PushScope();
      AddFromSymbol(result, input.VariableName(), fromSymbol);
      // The group variable is declared with the same FROM name as the input variable, so
      // expressions through either variable write the input's alias.
      symbolTable.Declare(input.GroupVariableName(), fromSymbol);

      // The first flag is shared by keys and aggregates, so the list separator falls between every
      // pair of select-list items. Each key is written twice: into GROUP BY and into the select
      // list under its variable name.
      bool first = true;
      foreach (ExpressionBinding key in expression.Keys())
      {
        IExpressionVisitorHandler keySql = key.Expression.Accept(this);
        if (!first)
        {
          result.GroupByClause.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
          result.ProjectionClause.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
        }
        first = false;
        result.GroupByClause.AppendFragment(keySql);
        result.ProjectionClause.AppendFragment(keySql);
        result.ProjectionClause.AppendFragment(" AS ");
        result.ProjectionClause.AppendFragment(t().c(key.VariableName));
        result.Items.Add(key.Expression.ToSpec());
      }
      int index = 0;
      foreach (AggregateExpression aggregate in expression.Aggregates())
      {
        if (!first)
          result.ProjectionClause.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
        first = false;
        result.ProjectionClause.AppendFragment(FunctionTranslator().GetAggregateName(aggregate.Function().FunctionName()));
        result.ProjectionClause.AppendFragment(aggregate.Distinct() ? "(DISTINCT " : "(");
        // No arguments, or a constant argument, gives *. COUNT() and COUNT(1) are both written
        // COUNT(*) when the translator names the aggregate COUNT.
        if (aggregate.Arguments().Count == 0)
          result.ProjectionClause.AppendFragment("*");
        for (int i = 0; i < aggregate.Arguments().Count; i++)
        {
          if (i > 0)
            result.ProjectionClause.AppendFragment(ProviderRegistry.ConnectionProvider().ListSeparator());
          DbExpression argument = aggregate.Arguments()[i];
          object constant;
          if (argument.Unwrap().TryGetConstantValue(out constant))
            result.ProjectionClause.AppendFragment("*");
          else
            result.ProjectionClause.AppendFragment(argument.Accept(this));
        }
        result.ProjectionClause.AppendFragment(")");
        result.ProjectionClause.AppendFragment(" AS ");
        // Aggregates are aliased A1, A2, and so on, in order. Both branches give the same name, so
        // GetName has no effect on the alias.
        result.ProjectionClause.AppendFragment(t().c(aggregate.Function().GetName() == null ? "A" + (++index).ToString(CultureInfo.InvariantCulture) : "A" + (++index).ToString(CultureInfo.InvariantCulture)));
        // The aggregate's function object is the column's entry in Items, after the keys' types.
        result.Items.Add(aggregate.Function());
      }
      symbolTable.PopScope();
      selectStatementStack.Pop();
      return result;
    }

    public virtual IExpressionVisitorHandler VisitUnion(ExceptExpression expression)
    {
      return SetOperation(expression.Left(), "EXCEPT", expression.Right());
    }

    public virtual IExpressionVisitorHandler VisitBinary(IntersectExpression expression)
    {
      return SetOperation(expression.Left(), "INTERSECT", expression.Right());
    }

    public virtual IExpressionVisitorHandler VisitAlias(XorExpression expression)
    {
      return SetOperation(expression.Left(), "UNION ALL", expression.Right());
    }

    public virtual IExpressionVisitorHandler VisitSetOperation(SetOperationExpression expression)
    {
      // Set operation types other than the three above are unsupported.
      return VisitGeneric(expression);
    }

    private IExpressionVisitorHandler SetOperation(DbExpression left, string op, DbExpression right)
    {
      // Both sides become full statements. The combined text goes into a new statement's FROM as
      // one subquery named UnionAll, whatever the operator. The column types come from the left
      // side only.
      SelectStatement leftSelect = VisitExpressionEnsureSelect(left, true);
      SelectStatement rightSelect = VisitExpressionEnsureSelect(right, true);
      SqlFragmentBuilder union = NewSqlFragment();
      union.AppendFragment(leftSelect);
      union.AppendFragment("\r\n" + op + "\r\n");
      union.AppendFragment(rightSelect);

      SelectStatement result = CreateFragment();
      NameEntry symbol = new NameEntry("UnionAll", left);
      symbol.AliasPending = true;
      result.FromClause.AppendFragment("(");
      result.FromClause.AppendFragment(union);
      result.FromClause.AppendFragment(") AS ");
      result.FromClause.AppendFragment(symbol);
      result.Items.AddRange(leftSelect.Items);
      return result;
    }

    public virtual IExpressionVisitorHandler VisitInline(NewCollectionExpression expression)
    {
      // Each element becomes a one-row SELECT with the column X, and UNION ALL joins them. E.g.
      // elements 1 and 2 give SELECT 1 AS X UNION ALL SELECT 2 AS X, with X quoted and each value
      // written as its SQL.
      SqlFragmentBuilder result = NewSqlFragment();
      bool first = true;
      foreach (ExpressionBinding element in expression.Elements())
      {
        if (!first)
          result.AppendFragment("\r\nUNION ALL\r\n");
        first = false;
        result.AppendFragment("SELECT ");
        result.AppendFragment(element.Expression.Accept(this));
        result.AppendFragment(" AS ");
        result.AppendFragment(t().c("X"));
      }
      SelectStatement select = CreateFragment();
      NameEntry symbol = new NameEntry("Collection", null);
      symbol.AliasPending = true;
      select.FromClause.AppendFragment("(");
      select.FromClause.AppendFragment(result);
      select.FromClause.AppendFragment(") AS ");
      select.FromClause.AppendFragment(symbol);
      // Registering the name as the statement's only FROM entry lets VisitInputExpression reuse it
      // as the input's name. AddFromSymbol then adds no second alias, because the name is already
      // first.
      Extents(select).From.Add(symbol);
      return select;
    }

    #endregion

    #region Statement building

    /// <summary>
    /// The SELECT of a relational input, as the input's own statement when it is one, else a new
    /// statement selecting from it. fromSymbol is the name the input has in the FROM clause.
    /// </summary>
    internal SelectStatement VisitInputExpression(DbExpression inputExpression, string inputVarName, DbExpression inputVarType, out NameEntry fromSymbol)
    {
      SelectStatement result;
      // False on the stack makes a join met directly as this input build its own statement instead
      // of writing into the statement being built above.
      isParentAJoinStack.Push(false);
      IExpressionVisitorHandler sqlFragment = inputExpression.Accept(this);
      isParentAJoinStack.Pop();
      result = sqlFragment as SelectStatement;
      // A fragment that is not a statement (a table name or defining query) becomes the FROM of a
      // new, empty statement.
      if (result == null)
      {
        result = CreateFragment();
        WrapNonQueryExtent(result, sqlFragment, inputExpression.ExpressionKind);
      }

      // With no FROM names yet, a new name is made from the variable. With one name, it is reused,
      // as with an inline collection. With several (a join), they are replaced by one join name
      // built from them, whose related members are all joined inputs when the statement came from
      // VisitJoinExpression. E.g. a join of a and b bound as j leaves FROM with only j, and
      // j.a.col resolves through it.
      if (Extents(result).From.Count == 0)
      {
        fromSymbol = new NameEntry(inputVarName, inputVarType);
      }
      else if (Extents(result).From.Count == 1)
      {
        fromSymbol = Extents(result).From[0];
      }
      else
      {
        EntityMemberGroup joinSymbol = new EntityMemberGroup(inputVarName, inputVarType, Extents(result).From);
        joinSymbol.SetRelatedMembers(Extents(result).AllJoin ?? Extents(result).From);
        fromSymbol = joinSymbol;
        // The join's extents are now reached through the join symbol, which needs no alias.
        Extents(result).From.Clear();
        Extents(result).From.Add(fromSymbol);
      }
      return result;
    }

    /// <summary>
    /// Wraps an existing statement as the FROM of a new one: SELECT ... FROM (old) AS name.
    /// </summary>
    internal SelectStatement VisitInputExpression(SelectStatement oldStatement, string inputVarName, DbExpression inputVarType, out NameEntry fromSymbol)
    {
      // Items are copied so the output column types survive the wrap. No alias is written here:
      // the caller adds it through AddFromSymbol, because the new statement has no FROM names yet.
      SelectStatement result = CreateFragment();
      fromSymbol = new NameEntry(inputVarName, inputVarType);
      result.FromClause.AppendFragment("(");
      result.FromClause.AppendFragment(oldStatement);
      result.FromClause.AppendFragment(")");
      result.Items.AddRange(oldStatement.Items);
      return result;
    }

    private void WrapNonQueryExtent(SelectStatement result, IExpressionVisitorHandler sqlFragment, DbExpressionKind expressionKind)
    {
      result.FromClause.AppendFragment(sqlFragment);
    }

    /// <summary>
    /// The statement of a relational expression; with addDefaultColumns a statement without a
    /// select list gets "*".
    /// </summary>
    internal SelectStatement VisitExpressionEnsureSelect(DbExpression expression, bool addDefaultColumns)
    {
      NameEntry fromSymbol;
      SelectStatement result;
      // Handlers of these kinds return a statement; for limit and select nodes this depends on the
      // subclass hooks, and the cast throws InvalidCastException otherwise. Any other expression,
      // e.g. a bare table, is wrapped in a new statement under the variable c, in a scope that
      // ends here.
      if (expression is ProjectExpression || expression is FilterExpression || expression is SortByExpression || expression is DatabaseTypeCode || expression is DbLimitExpression || expression is DbSelectExpression || expression is DistinctExpression)
      {
        result = (SelectStatement)expression.Accept(this);
      }
      else
      {
        string inputVarName = "c";
        symbolTable.PushScope();
        result = VisitInputExpression(expression, inputVarName, expression, out fromSymbol);
        AddFromSymbol(result, inputVarName, fromSymbol);
        symbolTable.PopScope();
      }
      return result;
    }

    /// <summary>
    /// Adds the input's name after FROM (as its alias) unless the FROM already ends with a join,
    /// and declares it in the current scope.
    /// </summary>
    internal void AddFromSymbol(SelectStatement selectStatement, string inputVarName, NameEntry fromSymbol, bool addToSymbolTable = true)
    {
      // The name is written only when it is not already the first FROM entry. It is first after
      // VisitInputExpression reused a collection's name or built a join name. Otherwise the name
      // is recorded, written after AS and has AliasPending set.
      if (Extents(selectStatement).From.Count == 0 || fromSymbol != Extents(selectStatement).From[0])
      {
        Extents(selectStatement).From.Add(fromSymbol);
        selectStatement.FromClause.AppendFragment(" AS ");
        selectStatement.FromClause.AppendFragment(fromSymbol);
        fromSymbol.AliasPending = true;
      }
      if (addToSymbolTable)
        symbolTable.Declare(inputVarName, fromSymbol);
    }

    /// <summary>
    /// Whether a node of this kind can add its clause to the input's statement instead of
    /// wrapping it: a filter, sort or projection cannot follow a projection, a limit, an offset,
    /// a grouping or DISTINCT of the same statement.
    /// </summary>
    internal bool CanOptimizeOrderLimit(SelectStatement result, DbExpressionKind expressionKind)
    {
      // DISTINCT needs no ORDER BY and no limit. A projection needs no projection, grouping or
      // DISTINCT, but may follow a limit. Filter, grouping, skip and sort also need no limit, and
      // limit and element need only no limit. Any other kind always wraps. E.g. a filter over a
      // projected statement returns false, so its WHERE goes on an outer SELECT over the projected
      // one.
      bool hasProjection = !result.ProjectionClause.IsEmpty();
      bool hasGroupBy = !result.GroupByClause.IsEmpty();
      bool hasOrder = !result.OrderByClause.IsEmpty();
      bool hasLimit = HasLimit(result);
      switch (expressionKind)
      {
        case DbExpressionKind.Distinct:
          return !hasLimit && !hasOrder;
        case DbExpressionKind.Filter:
          return !hasProjection && !hasGroupBy && !hasLimit && !result.IsDistinct;
        case DbExpressionKind.GroupBy:
          return !hasProjection && !hasGroupBy && !hasLimit && !result.IsDistinct;
        case DbExpressionKind.Limit:
        case DbExpressionKind.Element:
          return !hasLimit;
        case DbExpressionKind.Project:
          return !hasProjection && !hasGroupBy && !result.IsDistinct;
        case DbExpressionKind.Skip:
          return !hasProjection && !hasGroupBy && !hasLimit && !result.IsDistinct;
        case DbExpressionKind.Sort:
          return !hasProjection && !hasGroupBy && !hasLimit && !result.IsDistinct;
        default:
          return false;
      }
    }

    private static bool HasLimit(SelectStatement statement)
    {
      // Only a PgSqlSelectStatement with a LimitOffset counts as limited. Any other statement type
      // is treated as having no limit.
      Devart.Data.PostgreSql.Entity.PgSqlSelectStatement pgStatement = statement as Devart.Data.PostgreSql.Entity.PgSqlSelectStatement;
      return pgStatement != null && pgStatement.LimitOffset != null;
    }

    /// <summary>
    /// The names in a statement's FROM clause: its inputs and, for a join, all joined extents.
    /// </summary>
    private class StatementExtents
    {
      /// <summary>
      /// From holds the names the statement's FROM exposes. AllJoin is set only for statements
      /// started by VisitJoinExpression, and it keeps every aliased join input even after nested
      /// ones are folded into join names.
      /// </summary>
      internal List<NameEntry> From = new List<NameEntry>();
      internal List<NameEntry> AllJoin;
    }

    /// <summary>
    /// Extents creates an entry on first lookup, and the entry stays for the life of this context.
    /// </summary>
    private Dictionary<SelectStatement, StatementExtents> statementExtents = new Dictionary<SelectStatement, StatementExtents>();

    private StatementExtents Extents(SelectStatement statement)
    {
      StatementExtents extents;
      if (!statementExtents.TryGetValue(statement, out extents))
      {
        extents = new StatementExtents();
        statementExtents.Add(statement, extents);
      }
      return extents;
    }

    /// <summary>
    /// Writes a join. The inputs that are joins themselves (and have no clauses of their own) are
    /// flattened into one FROM; the others become subqueries.
    /// </summary>
    internal IExpressionVisitorHandler VisitJoinExpression(List<ExpressionBinding> inputs, DbExpressionKind joinKind, string joinString, DbExpression joinCondition)
    {
      SelectStatement result;
      // This is true only when ProcessJoinInputResult is visiting this join as an input of another
      // join. Then the inputs go into that join's statement (the top of the stack), so a chain of
      // joins ends as one FROM. Otherwise a new statement is started and stays pushed while the
      // inputs are written.
      bool isParentAJoin = isParentAJoinStack.Count > 0 && isParentAJoinStack.Peek();
      if (!isParentAJoin)
      {
        result = CreateFragment();
        Extents(result).AllJoin = new List<NameEntry>();
        selectStatementStack.Push(result);
      }
      else
      {
        result = selectStatementStack.Peek();
      }
      // This scope is popped before returning. The consumer then reaches the inputs through the
      // join name that VisitInputExpression builds.
      symbolTable.PushScope();

      string separator = "";
      bool isLeftMostInput = true;
      foreach (ExpressionBinding input in inputs)
      {
        // The join keyword goes only between inputs: three cross-joined inputs give a AS x CROSS
        // JOIN b AS y CROSS JOIN c AS z.
        if (separator.Length > 0)
          result.FromClause.AppendFragment(" " + separator + " ");
        separator = joinString;
        ProcessJoinInputResult(input, result, isLeftMostInput);
        isLeftMostInput = false;
      }

      // The condition follows all inputs, written after ON as its own SQL.
      if (joinCondition != null)
      {
        result.FromClause.AppendFragment(" ON ");
        result.FromClause.AppendFragment(joinCondition.Accept(this));
      }

      symbolTable.PopScope();
      if (!isParentAJoin)
        selectStatementStack.Pop();
      return result;
    }

    private void ProcessJoinInputResult(ExpressionBinding input, SelectStatement result, bool isLeftMostInput)
    {
      // Join and apply inputs are told they are inside a join, so a nested join writes straight
      // into this FROM. nestedStart records how many FROM names existed before, so the names the
      // nested join adds can be picked out.
      bool inputIsJoin = input.Expression is JoinClauseExpression || input.Expression is CrossJoinExpression || input.Expression is DbApplyExpression;
      int nestedStart = Extents(result).From.Count;
      isParentAJoinStack.Push(inputIsJoin);
      IExpressionVisitorHandler fromExtentFragment = input.Expression.Accept(this);
      isParentAJoinStack.Pop();

      NameEntry fromSymbol;
      if (fromExtentFragment == result)
      {
        // A nested join flattened into this FROM: its extents are reached through a join symbol.
        List<NameEntry> nestedExtents = Extents(result).From.GetRange(nestedStart, Extents(result).From.Count - nestedStart);
        EntityMemberGroup joinSymbol = new EntityMemberGroup(input.VariableName, input.Expression, nestedExtents);
        // Those names leave From in favour of the single join name, but they stay in AllJoin.
        Extents(result).From.RemoveRange(nestedStart, nestedExtents.Count);
        Extents(result).From.Add(joinSymbol);
        fromSymbol = joinSymbol;
      }
      else
      {
        // A statement input becomes a parenthesized subquery, and a plain fragment, such as a
        // table name, is written as it is. Either way, the binding's variable name follows AS and
        // is added to From and AllJoin.
        SelectStatement sqlSelect = fromExtentFragment as SelectStatement;
        if (sqlSelect != null)
        {
          result.FromClause.AppendFragment("(");
          result.FromClause.AppendFragment(sqlSelect);
          result.FromClause.AppendFragment(")");
        }
        else
        {
          result.FromClause.AppendFragment(fromExtentFragment);
        }
        fromSymbol = new NameEntry(input.VariableName, input.Expression);
        fromSymbol.AliasPending = true;
        result.FromClause.AppendFragment(" AS ");
        result.FromClause.AppendFragment(fromSymbol);
        Extents(result).From.Add(fromSymbol);
        Extents(result).AllJoin.Add(fromSymbol);
      }
      // The name is declared in the join's scope, so the ON condition can refer to this input by
      // its variable.
      symbolTable.Declare(input.VariableName, fromSymbol);
    }

    /// <summary>
    /// ORDER BY keys: expression, direction and collation.
    /// </summary>
    internal void AddSortKeys(SqlFragmentBuilder orderByClause, IList<SortClause> sortKeys)
    {
      // The separator is empty before the first key and is the provider's list separator after it.
      // Each key is its SQL, then an optional collation from the subclass, then ASC or DESC. E.g.
      // keys a ascending and b descending give a ASC, b DESC.
      string separator = "";
      foreach (SortClause sortClause in sortKeys)
      {
        orderByClause.AppendFragment(separator);
        orderByClause.AppendFragment(sortClause.Expression().Accept(this));
        if (!string.IsNullOrEmpty(sortClause.Collation()))
          WriteCollation(orderByClause, sortClause.Collation());
        orderByClause.AppendFragment(sortClause.Ascending() ? " ASC" : " DESC");
        separator = ProviderRegistry.ConnectionProvider().ListSeparator();
      }
    }

    #endregion
  }
}
