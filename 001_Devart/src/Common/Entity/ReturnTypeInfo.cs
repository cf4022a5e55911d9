/*
 * Reads a return type's facets from the first argument, which must be a constant. Its
 * PrimitiveType gives the primitive kind, and its Size gives both the length and the
 * database-specific type. The facets are read-only; both setters throw NotSupportedException.
 */
namespace Devart.Common.Entity
{
  using System;

  internal class ReturnTypeInfo : ArgumentListExpression, TypeFacetBase
  {
    public ReturnTypeInfo()
    {
    }

    public FacetExpression AsFacet()
    {
      return (FacetExpression)GetExpression();
    }

    public void SetFacet(FacetExpression value)
    {
      base.SetExpression(value);
    }

    #region TypeFacetBase Members

    public PrimitiveTypeKind GetPrimitiveKind()
    {
      return GetParameter().PrimitiveType();
    }

    PrimitiveTypeKind TypeFacetBase.PrimitiveTypeKind
    {
      get
      {
        return GetPrimitiveKind();
      }
    }

    public void SetPrimitiveKind(PrimitiveTypeKind value)
    {
      throw new NotSupportedException();
    }

    public int GetLength()
    {
      return GetParameter().Size();
    }

    int TypeFacetBase.DatabaseSpecificType
    {
      get
      {
        return GetLength();
      }
    }

    public void SetLength(int value)
    {
      throw new NotSupportedException();
    }

    #endregion

    private ConstantExpression GetParameter()
    {
      // Throws InvalidOperationException when there are no arguments; a first argument that is not
      // a ConstantExpression fails the cast instead.
      if (Arguments.Count == 0)
        throw new InvalidOperationException("Empty Arguments collection.");
      return (ConstantExpression)Arguments[0];
    }
  }
}
