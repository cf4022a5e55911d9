using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// A facet of a type (length, precision, ...) given by the constant arguments of a type name.
  /// </summary>
  internal class FacetExpression
  {
    private string name;

    public FacetExpression(string name)
    {
      this.name = name;
    }

    public string Name()
    {
      return name;
    }
  }

  /// <summary>
  /// An argument list with the facet it describes.
  /// </summary>
  internal class ArgumentListExpression
  {
    private FacetExpression expression;
    private List<DbExpression> arguments = new List<DbExpression>();

    public FacetExpression GetExpression()
    {
      return expression;
    }

    public void SetExpression(FacetExpression value)
    {
      expression = value;
    }

    public List<DbExpression> Arguments
    {
      get { return arguments; }
    }
  }
}
