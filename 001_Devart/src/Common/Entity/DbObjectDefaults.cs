/*
 * Supplies a fresh default object for tables, columns, primary keys, foreign keys, indexes,
 * sequences and schemas through virtual factory methods, each returning the matching type's Create
 * result, so a provider subclass can substitute its own type for any single kind.
 */
namespace Devart.Common.Entity {
  internal abstract class DbObjectDefaults {

    internal const string ConstructorWarning = "Do not use this constructor explicitly. Use DbObjectFactory for creating an instance of this class.";

    /// <summary>
    /// Protected, so instances come only from subclasses such as PgSqlDbObjectDefaults, which
    /// replaces only the index default.
    /// </summary>
    protected DbObjectDefaults() {
    }

    internal virtual TableDefinition3 DefaultTable() {
      return TableDefinition3.Create();
    }

    internal virtual ColumnDefinition2 DefaultColumn() {
      return ColumnDefinition2.Create();
    }

    internal virtual PrimaryKeyDefinition DefaultPrimaryKey() {
      return PrimaryKeyDefinition.Create();
    }

    internal virtual TableDefinition2 DefaultForeignKey() {
      return TableDefinition2.Create();
    }

    internal virtual ObjectOptions DefaultIndex() {
      return ObjectOptions.Create();
    }

    internal virtual SequenceInfo DefaultSequence() {
      return SequenceInfo.Create();
    }

    internal virtual NamedEntity DefaultSchema() {
      return NamedEntity.Create();
    }
  }
}
