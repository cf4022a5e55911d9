/*
 * Holds the description of one table to create, read and changed through paired getter and setter
 * methods. The protected constructor starts the column, foreign-key and index lists empty so
 * callers can add to them at once, while name, primary key and tablespace stay null until set.
 * Outside code gets an instance only through Create, which carries an Obsolete warning.
 */
using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// A table to create: name, columns, primary key, foreign keys, unique indexes and tablespace.
  /// </summary>
  internal class TableDefinition3
  {
    private string name;
    private List<ColumnDefinition2> columns;
    private PrimaryKeyDefinition primaryKey;
    private List<TableDefinition2> foreignKeys;
    private List<ObjectOptions> indexes;
    private string tablespace;

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    public List<ColumnDefinition2> Columns()
    {
      return columns;
    }

    public void SetColumns(List<ColumnDefinition2> value)
    {
      columns = value;
    }

    public PrimaryKeyDefinition PrimaryKey()
    {
      return primaryKey;
    }

    public void SetPrimaryKey(PrimaryKeyDefinition value)
    {
      primaryKey = value;
    }

    public List<TableDefinition2> ForeignKeys()
    {
      return foreignKeys;
    }

    /// <summary>
    /// Stores the given list itself with no copy, so later changes the caller makes to it show
    /// here; passing null replaces the empty list.
    /// </summary>
    public void SetForeignKeys(List<TableDefinition2> value)
    {
      foreignKeys = value;
    }

    public List<ObjectOptions> Indexes()
    {
      return indexes;
    }

    public void SetIndexes(List<ObjectOptions> value)
    {
      indexes = value;
    }

    public string Tablespace()
    {
      return tablespace;
    }

    public void SetTablespace(string value)
    {
      tablespace = value;
    }

    protected TableDefinition3()
    {
      columns = new List<ColumnDefinition2>();
      foreignKeys = new List<TableDefinition2>();
      indexes = new List<ObjectOptions>();
    }

    [Obsolete(DbObjectDefaults.ConstructorWarning)]
    public static TableDefinition3 Create()
    {
      return new TableDefinition3();
    }
  }
}
