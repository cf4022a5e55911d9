/*
 * A command-tree node for a parameter: it adds the parameter name, direction and two flags to the
 * typed-expression kind and type hash. It takes part in three visitor schemes by calling the
 * matching visitor method with itself.
 */
namespace Devart.Common.Entity
{
  internal class ParameterReferenceExpression : TypedExpression
  {
    private string _parameterName;
    private ParameterMode _mode;
    private bool _isReplaceable;
    private bool _isQuoted;

    /// <summary>
    /// The shorter constructors chain to the last one, filling in PrimitiveTypeKind.Default and
    /// TypedExpression.DefaultSize; the node kind passed to the base is always ParameterReference.
    /// </summary>
    public ParameterReferenceExpression(string parameterName)
      : this(parameterName, PrimitiveTypeKind.Default, TypedExpression.DefaultSize)
    { }

    public ParameterReferenceExpression(string parameterName, PrimitiveTypeKind resultPrimitiveTypeKind)
      : this(parameterName, resultPrimitiveTypeKind, TypedExpression.DefaultSize)
    { }

    public ParameterReferenceExpression(string parameterName, PrimitiveTypeKind resultPrimitiveTypeKind, int databaseSpecificTypeHash)
      : base(DbExpressionKind.ParameterReference, resultPrimitiveTypeKind, databaseSpecificTypeHash)
    {
      ParameterName = parameterName;
    }

    public string ParameterName
    {
      get { return _parameterName; }
      set { _parameterName = value; }
    }
    /// <summary>
    /// An unset mode is ParameterMode.In, the enum's zero value, and both flags start as false.
    /// </summary>
    public ParameterMode Mode
    {
      get { return _mode; }
      set { _mode = value; }
    }
    public bool IsReplaceable
    {
      get { return _isReplaceable; }
      set { _isReplaceable = value; }
    }
    public bool IsQuoted
    {
      get { return _isQuoted; }
      set { _isQuoted = value; }
    }

    public override void Accept(ExpressionVisitor visitor)
    {
      visitor.VisitParameter(this);
    }

    public override TResultType Accept<TResultType>(SqlNodeVisitor<TResultType> visitor)
    {
      return visitor.Visit(this);
    }

    public override DbExpression Accept(ExpressionTransformer visitor)
    {
      return visitor.Transform(this);
    }
  }
}
