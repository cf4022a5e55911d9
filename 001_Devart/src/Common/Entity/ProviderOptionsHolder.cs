/*
 * Groups the provider's option objects, each created once in the constructor and replaced nowhere
 * else because every setter is private. DeleteOptions stores how database deletion behaves, and it
 * starts as ModelObjectsOnly until SetBehaviour changes it.
 */
namespace Devart.Common.Entity
{
  internal class ProviderOptionsHolder
  {
    private DeleteOptions deleteOptions;
    private StringSetting modelOptions;
    private GenerationFlags storeOptions;
    private SchemaOptions schemaOptions;

    internal ProviderOptionsHolder()
    {
      this.DeleteOptions = new DeleteOptions();
      this.ModelOptions = new StringSetting();
      this.StoreOptions = new GenerationFlags();
      this.SchemaOptions = new SchemaOptions();
    }

    public DeleteOptions DeleteOptions
    {
      get { return deleteOptions; }
      private set { deleteOptions = value; }
    }

    public StringSetting ModelOptions
    {
      get { return modelOptions; }
      private set { modelOptions = value; }
    }

    public GenerationFlags StoreOptions
    {
      get { return storeOptions; }
      private set { storeOptions = value; }
    }

    public SchemaOptions SchemaOptions
    {
      get { return schemaOptions; }
      private set { schemaOptions = value; }
    }

    // Short accessors used by the configuration classes.
    public DeleteOptions a() { return DeleteOptions; }
    /// <summary>
    /// The short accessors return the same instances as the properties, so a change made through
    /// one is seen through the other; a() and DatabaseScript() both return the DeleteOptions
    /// object.
    /// </summary>
    public StringSetting b() { return ModelOptions; }
    public GenerationFlags c() { return StoreOptions; }
    public DeleteOptions DatabaseScript() { return DeleteOptions; }
  }

  internal class DeleteOptions
  {
    private DeleteDatabaseBehaviour behaviour;

    internal DeleteOptions()
    {
      this.SetBehaviour(DeleteDatabaseBehaviour.ModelObjectsOnly);
    }

    public DeleteDatabaseBehaviour GetBehaviour()
    {
      return behaviour;
    }

    /// <summary>
    /// Returns the same stored value as GetBehaviour.
    /// </summary>
    public DeleteDatabaseBehaviour DeleteBehaviour()
    {
      return behaviour;
    }

    public void SetBehaviour(DeleteDatabaseBehaviour value)
    {
      behaviour = value;
    }
  }
}
