namespace Devart.Common.Entity
{
  /// <summary>
  /// The Code First switches of the configuration: index quoting off, schema left out of default
  /// constraint names, table name in default index names, long default names truncated.
  /// </summary>
  internal class ExpressionProviderSettings
  {
    private bool disableIndexQuoting;
    private bool removeSchemaFromDefaultConstraintName;
    private bool addTableNameInDefaultIndexName;
    private bool truncateLongDefaultNames;

    public ExpressionProviderSettings()
    {
    }

    public bool a() { return disableIndexQuoting; }
    public void a(bool value) { disableIndexQuoting = value; }
    public bool b() { return removeSchemaFromDefaultConstraintName; }
    public void b(bool value) { removeSchemaFromDefaultConstraintName = value; }
    public bool c() { return addTableNameInDefaultIndexName; }
    public void c(bool value) { addTableNameInDefaultIndexName = value; }
    public bool d() { return truncateLongDefaultNames; }
    public void d(bool value) { truncateLongDefaultNames = value; }
  }
}
