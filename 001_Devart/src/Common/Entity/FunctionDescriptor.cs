/*
 * Models a function call expression. It stores a namespace, a name, a distinct flag and a type
 * name, exposes its arguments as parameter references, and hands itself to visitors and
 * transformers. Instances come only from Create, and the INamedExpression setters forward to the
 * public setters.
 */
namespace Devart.Common.Entity
{
  using System.Collections.Generic;
  using System.Linq;

  internal sealed class FunctionDescriptor : FunctionExpressionInfo, INamedExpression, IExpressionArguments, TypeFacetBase
  {
    private string m_Namespace;
    private string m_Name;
    private bool m_IsDistinct;
    private string m_TypeName;

    #region Constructors

    private FunctionDescriptor()
    {
    }

    public static FunctionDescriptor Create()
    {
      return new FunctionDescriptor();
    }

    #endregion

    public string GetNamespace()
    {
      return m_Namespace;
    }

    public void SetSchemaName(string value)
    {
      // Writes m_Namespace, which GetNamespace returns; INamedExpression.SetNamespace forwards
      // here.
      m_Namespace = value;
    }

    void INamedExpression.SetNamespace(string value)
    {
      SetSchemaName(value);
    }

    public string GetAlias()
    {
      return m_Name;
    }

    public void SetName(string value)
    {
      m_Name = value;
    }

    void INamedExpression.SetAlias(string value)
    {
      SetName(value);
    }

    public bool GetIsDistinct()
    {
      return m_IsDistinct;
    }

    public void SetIsDistinct(bool value)
    {
      m_IsDistinct = value;
    }

    public string GetTypeName()
    {
      return m_TypeName;
    }

    public void SetNamespace(string value)
    {
      // Writes m_TypeName, which GetTypeName reads back; m_Namespace is written only through
      // SetSchemaName.
      m_TypeName = value;
    }

    void INamedExpression.SetTypeName(string value)
    {
      SetNamespace(value);
    }

    public IEnumerable<ParameterReferenceExpression> GetParameters()
    {
      // Each argument is cast as the sequence is enumerated, so an argument that is not a
      // ParameterReferenceExpression throws InvalidCastException only when it is reached.
      return GetArguments().Select(argument => (ParameterReferenceExpression)argument);
    }

    public override void Accept(ExpressionVisitor visitor)
    {
      visitor.VisitNew(this);
    }

    public override T Accept<T>(SqlNodeVisitor<T> visitor)
    {
      // The casts make overload resolution pick the FunctionExpressionInfo overloads of Visit,
      // while the ExpressionVisitor overload above goes to VisitNew.
      return visitor.Visit((FunctionExpressionInfo)this);
    }

    public override DbExpression Accept(ExpressionTransformer transformer)
    {
      return transformer.Visit((FunctionExpressionInfo)this);
    }
  }
}
