#if !DOTNET35
using System.Collections.Generic;
using System.Linq;

namespace Devart.Common.Entity
{
  internal class TableDefinition : ObjectExpression
  {
    private List<ColumnDefinition> columns;

    #region Ctor

    public TableDefinition()
    {
      SetColumns(new List<ColumnDefinition>());
    }

    #endregion

    #region Properties

    public List<ColumnDefinition> GetColumns()
    {
      return columns;
    }

    private void SetColumns(List<ColumnDefinition> m)
    {
      columns = m;
    }

    #endregion

    #region Methods

    public override PropertyExpression AddColumn(string name)
    {
      ColumnDefinition m = new ColumnDefinition(name, this);
      GetColumns().Add(m);
      return m;
    }

    public IEnumerable<ColumnDefinition> GetPrimaryKeyColumns()
    {
      return GetColumns().Where(x => x.IsPrimaryKey);
    }

    public override IEnumerable<PropertyExpression> GetMembers()
    {
      return GetColumns().OfType<PropertyExpression>();
    }

    #endregion

    #region Visitation

    public override void Accept(ExpressionVisitor visitor)
    {
      visitor.VisitObject(this);
    }

    public override T Accept<T>(SqlNodeVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    #endregion
  }

  internal class ColumnDefinition : PropertyExpression
  {
    private bool isPrimaryKey;
    private bool isIdentity;
    private bool isComputed;
    private string defaultValue;

    #region Ctor

    public ColumnDefinition(string name, TableDefinition table)
      : base(name, table)
    {
    }

    #endregion

    #region Properties
    public bool IsPrimaryKey
    {
      get
      {
        return isPrimaryKey;
      }
      set
      {
        isPrimaryKey = value;
      }
    }

    public bool IsIdentity
    {
      get
      {
        return isIdentity;
      }
      set
      {
        isIdentity = value;
      }
    }

    public bool IsComputed
    {
      get
      {
        return isComputed;
      }
      set
      {
        isComputed = value;
      }
    }
    public string DefaultValue
    {
      get
      {
        return defaultValue;
      }
      set
      {
        defaultValue = value;
      }
    }

    public bool IsExpression
    {
      get
      {
        return IsIdentity || IsComputed;
      }
    }

    public new TableDefinition Instance
    {
      get
      {
        return (TableDefinition)base.Instance;
      }
    }
    #endregion

    #region Visitation

    public override void Accept(ExpressionVisitor visitor)
    {
      visitor.VisitProperty(this);
    }

    public override T Accept<T>(SqlNodeVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    #endregion
  }
}
#endif
