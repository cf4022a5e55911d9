/*
 * Defines two expression-tree node types for the entity provider: a lambda node that holds a body
 * and a list of parameter expressions, and a function-info node that carries a database name, a
 * function name, a primitive type kind and several boolean option flags. Both classes expose the
 * same three Accept overloads, so any of the three visitor kinds can walk them. The function-info
 * node can only be built through its static factories. Its qualified name is assembled from the
 * interface view of the object.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  internal class DbLambdaExpression : DbExpression
  {
    private LambdaBody body;
    private List<DbExpression> parameters;

    /// <summary>
    /// The body and the list are stored as given, not copied, so later changes the caller makes to
    /// the same list show up through GetParameters.
    /// </summary>
    public DbLambdaExpression(LambdaBody dbV, List<DbExpression> variables)
      : base(DbExpressionKind.Lambda)
    {
      SetBody(dbV);
      SetParameters(variables);
    }
    public LambdaBody GetBody()
    {
      return body;
    }

    public void SetBody(LambdaBody value)
    {
      body = value;
    }

    public List<DbExpression> GetParameters()
    {
      return parameters;
    }

    public void SetParameters(List<DbExpression> value)
    {
      parameters = value;
    }

    #region Visitation
    /// <summary>
    /// There are three dispatch forms: a void visit, a visit that returns the visitor's result
    /// type, and a transform that returns a replacement expression. Each of them routes to the
    /// lambda-specific member of its visitor.
    /// </summary>
    public override void Accept(ExpressionVisitor visitor)
    {
      visitor.VisitLambda(this);
    }
    public override TResultType Accept<TResultType>(SqlNodeVisitor<TResultType> visitor)
    {
      return visitor.Visit(this);
    }
    public override DbExpression Accept(ExpressionTransformer visitor)
    {
      return visitor.Visit(this);
    }
    #endregion
  }

  internal class EdmPrimitiveType : FunctionExpressionInfo, IQueryOptions, IExpressionArguments, TypeFacetBase
  {
    private string databaseName;
    private bool isQuoted;
    private bool isReplaceable;
    private bool isBatched;
    private bool isAsynchronous;

    #region Ctors

    /// <summary>
    /// The constructors are private. CreateEmpty leaves every field at its default. Every Create
    /// overload forwards only its first three arguments to the constructor below.
    /// </summary>
    private EdmPrimitiveType()
    {
    }

    private EdmPrimitiveType(string ss, string name, PrimitiveTypeKind primitiveType)
    {
      SetDatabaseName(ss);
      SetFunctionName(name);
      SetPrimitiveType(primitiveType);
      SetIsAsynchronous(true);
    }

    #endregion

    public static EdmPrimitiveType CreateEmpty()
    {
      return new EdmPrimitiveType();
    }

    public static EdmPrimitiveType Create(string ss, string name, PrimitiveTypeKind primitiveType, System.Type t, bool b)
    {
      return new EdmPrimitiveType(ss, name, primitiveType);
    }

    public static EdmPrimitiveType Create(string ss, string name, PrimitiveTypeKind primitiveType, System.Type t)
    {
      return new EdmPrimitiveType(ss, name, primitiveType);
    }

    public static EdmPrimitiveType Create(string ss, string name, PrimitiveTypeKind primitiveType)
    {
      return new EdmPrimitiveType(ss, name, primitiveType);
    }

    public string GetDatabaseName()
    {
      return databaseName;
    }

    public void SetDatabaseName(string ss)
    {
      databaseName = ss;
    }

    public bool GetIsAsynchronous()
    {
      return isQuoted;
    }

    public void SetIsQuoted(bool value)
    {
      isQuoted = value;
    }

    void IQueryOptions.SetIsAsynchronous(bool value)
    {
      SetIsQuoted(value);
    }

    public bool GetIsQuoted()
    {
      return isReplaceable;
    }

    public void SetIsReplaceable(bool value)
    {
      isReplaceable = value;
    }

    void IQueryOptions.SetIsQuoted(bool value)
    {
      SetIsReplaceable(value);
    }

    public bool GetIsBatched()
    {
      return isBatched;
    }

    public void SetIsBatched(bool value)
    {
      isBatched = value;
    }

    public bool GetIsReplaceable()
    {
      return isAsynchronous;
    }

    public void SetIsAsynchronous(bool value)
    {
      isAsynchronous = value;
    }

    void IQueryOptions.SetIsReplaceable(bool value)
    {
      SetIsAsynchronous(value);
    }

    /// <summary>
    /// Joins the database name and the name with a dot. For example, database name "Edm" and name
    /// "Concat" give "Edm.Concat". GetSchemaName returns this same string.
    /// </summary>
    public string GetFullName()
    {
      return this.AsQueryOptions().GetDatabaseName() + "." + this.AsQueryOptions().GetName();
    }

    string IQueryOptions.GetSchemaName()
    {
      return GetFullName();
    }

    /// <summary>
    /// Returns this instance typed as the interface, so the explicitly implemented IQueryOptions
    /// members can be called from inside the class.
    /// </summary>
    private IQueryOptions AsQueryOptions()
    {
      return this;
    }

    /// <summary>
    /// Function-info nodes reach the void visitor through its VisitNew entry.
    /// </summary>
    public override void Accept(ExpressionVisitor visitor)
    {
      visitor.VisitNew(this);
    }

    public override TResultType Accept<TResultType>(SqlNodeVisitor<TResultType> visitor)
    {
      return visitor.Visit(this);
    }

    public override DbExpression Accept(ExpressionTransformer visitor)
    {
      return visitor.Visit(this);
    }
  }
}
