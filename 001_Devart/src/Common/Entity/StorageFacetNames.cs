/*
 * Facet name strings for storage types, namely fixed length, max length, nullable, precision,
 * scale and Unicode, as static read-only fields.
 */
namespace Devart.Common.Entity {
  internal static class StorageFacetNames {
    public static readonly string FixedLengthFacet = "FixedLength";
    public static readonly string MaxLengthFacet = "MaxLength";
    public static readonly string NullableFacet = "Nullable";
    public static readonly string PrecisionFacet = "Precision";
    public static readonly string ScaleFacet = "Scale";
    public static readonly string UnicodeFacet = "Unicode";
  }
}
