/*
 * Expression context that adds an enclosing function scope and a nested flag to the base's
 * expression list; both are set in the constructor and can be changed later.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  internal class ExpressionContext : ExpressionContextBase
  {
    private bool isNested;
    private FunctionExpressionInfo scope;

    internal ExpressionContext(List<DbExpression> expressions, FunctionExpressionInfo scope, bool isNested)
      : base(expressions)
    {
      SetScope(scope);
      SetIsNested(isNested);
    }

    public bool GetIsNested()
    {
      return isNested;
    }

    public void SetIsNested(bool value)
    {
      isNested = value;
    }

    public FunctionExpressionInfo GetScope()
    {
      return scope;
    }

    public void SetScope(FunctionExpressionInfo value)
    {
      scope = value;
    }
  }
}
