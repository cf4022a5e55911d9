/*
 * Collects the settings of one column of a table to be created. Each field is read through a
 * getter and written through its own setter, and nothing checks the values or relates them to each
 * other. A new instance starts with every string null and both flags false; callers fill it in
 * step by step after Create, and calling a setter again overwrites the earlier value.
 */
using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  /// <summary>
  /// A column of a table to create: name, store type, default, nullability and check constraint.
  /// </summary>
  internal class ColumnDefinition2
  {
    private string name;
    private string typeName;
    private string dataType;
    private string defaultValue;
    private bool isNullable;
    private bool isServerGenerated;
    private string notNullConstraintName;
    private string checkExpression;
    private string checkCondition;
    private string checkConstraintName;

    public string Name()
    {
      return name;
    }

    public void SetName(string value)
    {
      name = value;
    }

    public string TypeName()
    {
      return typeName;
    }

    public void SetTypeName(string value)
    {
      typeName = value;
    }

    public string DataType()
    {
      return dataType;
    }

    public void SetDataType(string value)
    {
      dataType = value;
    }

    public string DefaultValue()
    {
      return defaultValue;
    }

    public void SetDefaultValue(string value)
    {
      defaultValue = value;
    }

    public bool IsNullable()
    {
      return isNullable;
    }

    public void SetIsNullable(bool value)
    {
      isNullable = value;
    }

    public bool IsServerGenerated()
    {
      return isServerGenerated;
    }

    public void SetIsServerGenerated(bool value)
    {
      isServerGenerated = value;
    }

    public string NotNullConstraintName()
    {
      return notNullConstraintName;
    }

    public void SetNotNullConstraintName(string value)
    {
      notNullConstraintName = value;
    }

    public string CheckExpression()
    {
      return checkExpression;
    }

    public void SetCheckExpression(string value)
    {
      checkExpression = value;
    }

    public string CheckCondition()
    {
      return checkCondition;
    }

    public void SetCheckCondition(string value)
    {
      checkCondition = value;
    }

    public string CheckConstraintName()
    {
      return checkConstraintName;
    }

    public void SetCheckConstraintName(string value)
    {
      checkConstraintName = value;
    }

    /// <summary>
    /// Protected, so outside code has to go through Create, while subclasses can still construct
    /// the base.
    /// </summary>
    protected ColumnDefinition2()
    {
    }

    /// <summary>
    /// Marked Obsolete with the DbObjectDefaults.ConstructorWarning message: every call compiles
    /// with a warning, and it still returns a new, empty definition.
    /// </summary>
    [Obsolete(DbObjectDefaults.ConstructorWarning)]
    public static ColumnDefinition2 Create()
    {
      return new ColumnDefinition2();
    }
  }
}
