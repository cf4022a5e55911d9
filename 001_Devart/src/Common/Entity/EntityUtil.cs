using System.Data.Metadata.Edm;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Reads the facets of a type usage; each method returns false when the facet is absent or has
  /// no value.
  /// </summary>
  internal static class EntityUtil
  {
    internal static bool TryGetMaxLength(TypeUsage type, out int maxLength)
    {
      maxLength = 0;
      Facet facet;
      if (type.Facets.TryGetValue(FacetNames.MaxLengthFacet, false, out facet) && facet.Value is int)
      {
        maxLength = (int)facet.Value;
        return true;
      }
      return false;
    }

    internal static bool TryGetPrecision(TypeUsage type, out byte precision)
    {
      precision = 0;
      Facet facet;
      if (type.Facets.TryGetValue(FacetNames.PrecisionFacet, false, out facet) && facet.Value is byte)
      {
        precision = (byte)facet.Value;
        return true;
      }
      return false;
    }

    internal static bool TryGetScale(TypeUsage type, out byte scale)
    {
      scale = 0;
      Facet facet;
      if (type.Facets.TryGetValue(FacetNames.ScaleFacet, false, out facet) && facet.Value is byte)
      {
        scale = (byte)facet.Value;
        return true;
      }
      return false;
    }
  }

  /// <summary>
  /// The primitive kind of a type usage, as the provider's own enum.
  /// </summary>
  internal static class TypeUsageHelper
  {
    internal static bool TryGetPrimitiveTypeKind(TypeUsage type, out System.Data.Metadata.Edm.PrimitiveTypeKind kind)
    {
      PrimitiveType primitive = type == null ? null : type.EdmType as PrimitiveType;
      if (primitive == null)
      {
        kind = default(System.Data.Metadata.Edm.PrimitiveTypeKind);
        return false;
      }
      kind = primitive.PrimitiveTypeKind;
      return true;
    }
  }
}
