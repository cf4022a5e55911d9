namespace Devart.Common.Entity
{
  /// <summary>
  /// Schema options of the provider's database script settings.
  /// </summary>
  internal class SchemaOptions
  {
    public SchemaOptions()
    {
    }
  }
}
