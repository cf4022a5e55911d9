/*
 * Builds the SQL text of INSERT, UPDATE and DELETE statements, and of store-function calls, from
 * the provider's command trees and writes it into a given DbCommand. Each Scalar overload first
 * records the target command in a field (and, for data-change trees, the target alias), then walks
 * the tree with WriteExpression, which adds a parameter to that command for each constant it
 * meets. Subclasses supply the identifier quoter, the parameter factory and the returning part.
 * The column specs of every returning list go into one list that nothing in this class clears.
 * PlaceholderCommand holds text and parameters but refuses to run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Text;

namespace Devart.Common.Entity
{
  /// <summary>
  /// Builder of data-change commands kept by the entity command.
  /// </summary>
  internal abstract class DmlCommandBuilder
  {
  }

  /// <summary>
  /// Writes INSERT, UPDATE and DELETE commands (and the call of a store function) into a
  /// provider command. Every value goes in as a parameter; the values the framework reads back
  /// (server-made keys) are returned by the statement.
  /// </summary>
  internal abstract class CommandTextBuilder : DmlCommandBuilder
  {
    /// <summary>
    /// Gains one entry per returned column, in the same order as the column names passed to
    /// WriteReturning, and keeps growing across every command this builder writes.
    /// </summary>
    private List<TypeFacetBase> scalarExpressions = new List<TypeFacetBase>();
    private DbCommand command;
    private string targetAlias;

    protected abstract IdentifierQuoter Quoter();

    /// <summary>
    /// Writes the part that returns the given columns after the statement.
    /// </summary>
    protected abstract void WriteReturning(StringBuilder sql, List<string> columns);

    protected abstract DbParameter CreateParameter(string name, object value, TypeFacetBase type);

    public List<TypeFacetBase> ScalarExpressions()
    {
      return scalarExpressions;
    }

    public void Scalar(InsertStatement tree, DbCommand cmd)
    {
      Begin(tree, cmd);
      StringBuilder sql = new StringBuilder();
      sql.Append("INSERT INTO ");
      sql.Append(TableName(tree.Target()));
      // An insert with no SET clauses becomes INSERT INTO t DEFAULT VALUES, followed by any
      // returning part.
      if (tree.SetClauses().Count == 0)
      {
        sql.Append(" DEFAULT VALUES");
      }
      else
      {
        sql.Append(" (");
        for (int i = 0; i < tree.SetClauses().Count; i++)
        {
          if (i > 0)
            sql.Append(", ");
          sql.Append(Quoter().c(tree.SetClauses()[i].VariableName));
        }
        sql.Append(")\r\nVALUES (");
        // Values are written in the same clause order as the column names, so position i in one
        // list matches position i in the other. For example, clauses Name = 'x' and Age = 3 on a
        // command with no earlier parameters give (Name, Age) VALUES (:p0, :p1).
        for (int i = 0; i < tree.SetClauses().Count; i++)
        {
          if (i > 0)
            sql.Append(", ");
          WriteExpression(sql, tree.SetClauses()[i].Expression);
        }
        sql.Append(")");
      }
      AppendReturning(sql, tree.Returning());
      cmd.CommandText = sql.ToString();
    }

    public void Scalar(UpdateCommandTree tree, DbCommand cmd)
    {
      Begin(tree, cmd);
      StringBuilder sql = new StringBuilder();
      sql.Append("UPDATE ");
      sql.Append(TableName(tree.Target()));
      sql.Append("\r\nSET ");
      // The column comes from FirstProperty, which searches the predicate's left side before its
      // right. For WHERE (Id = 5) AND (Ver = 2) this writes Id = Id, with both names passed
      // through Quoter().c.
      if (tree.SetClauses().Count == 0)
      {
        // Nothing to change but values to read back: a no-op assignment keeps the statement valid.
        PropertyExpression key = FirstProperty(tree.Predicate());
        sql.Append(Quoter().c(key.PropertyName));
        sql.Append(" = ");
        sql.Append(Quoter().c(key.PropertyName));
      }
      // When clauses exist, the branch above is skipped and this loop writes them separated by
      // commas; when there are none, the loop writes nothing.
      for (int i = 0; i < tree.SetClauses().Count; i++)
      {
        if (i > 0)
          sql.Append(", ");
        sql.Append(Quoter().c(tree.SetClauses()[i].VariableName));
        sql.Append(" = ");
        WriteExpression(sql, tree.SetClauses()[i].Expression);
      }
      sql.Append("\r\nWHERE ");
      WriteExpression(sql, tree.Predicate());
      AppendReturning(sql, tree.Returning());
      cmd.CommandText = sql.ToString();
    }

    public void Scalar(DeleteCommandTree tree, DbCommand cmd)
    {
      Begin(tree, cmd);
      StringBuilder sql = new StringBuilder();
      sql.Append("DELETE FROM ");
      sql.Append(TableName(tree.Target()));
      sql.Append("\r\nWHERE ");
      // Deletes have no returning part, so nothing is added to ScalarExpressions here.
      WriteExpression(sql, tree.Predicate());
      cmd.CommandText = sql.ToString();
    }

    /// <summary>
    /// A data-change command whose text is written when it runs: the statement's own form.
    /// </summary>
    public void Scalar(DmlStatement tree, DbCommand cmd)
    {
      // Tested in order: Insert, then Update. Any other DmlStatement is cast to DeleteCommandTree,
      // and that cast throws InvalidCastException for a tree that is not one.
      if (tree is InsertStatement)
        Scalar((InsertStatement)tree, cmd);
      else if (tree is UpdateCommandTree)
        Scalar((UpdateCommandTree)tree, cmd);
      else
        Scalar((DeleteCommandTree)tree, cmd);
    }

    /// <summary>
    /// A store function: SELECT * FROM schema.name(:p1, :p2, ...).
    /// </summary>
    public void Scalar(FunctionCommandTree tree, DbCommand cmd)
    {
      // Only the command is recorded; targetAlias keeps whatever the last data-change tree set.
      command = cmd;
      FunctionDescriptor function = tree.Parameters;
      StringBuilder sql = new StringBuilder();
      sql.Append("SELECT * FROM ");
      if (!string.IsNullOrEmpty(function.GetNamespace()))
      {
        sql.Append(Quoter().c(function.GetNamespace()));
        sql.Append(".");
      }
      // When an alias is set, it is used instead of the function's own name.
      sql.Append(Quoter().c(function.GetAlias() ?? function.FunctionName()));
      sql.Append("(");
      bool first = true;
      foreach (ParameterReferenceExpression parameter in function.GetParameters())
      {
        // Out and return-value parameters get no placeholder: for parameters a (In), b (Out) and c
        // (InOut) the call is written as (:a, :c).
        if (parameter.Mode == ParameterMode.Out || parameter.Mode == ParameterMode.ReturnValue)
          continue;
        if (!first)
          sql.Append(", ");
        first = false;
        sql.Append(":");
        sql.Append(parameter.ParameterName);
      }
      sql.Append(")");
      cmd.CommandText = sql.ToString();
    }

    public void Script(FunctionCommandTree tree, DbCommand cmd)
    {
      Scalar(tree, cmd);
    }

    /// <summary>
    /// Must run before any WriteExpression call, so that constants are added to this command's
    /// parameter collection.
    /// </summary>
    private void Begin(DmlStatement tree, DbCommand cmd)
    {
      command = cmd;
      targetAlias = tree.Target().VariableName;
    }

    private string TableName(ExpressionBinding target)
    {
      EntitySetBase extent = ((NullaryExpression)target.Expression).Target();
      MetadataProperty schema;
      MetadataProperty table;
      // Schema and Table come from the extent's metadata properties. A missing or empty Table
      // falls back to the extent name, and the schema prefix is written only when non-empty: with
      // Table absent, extent name Orders and Schema sales, the result is sales.Orders, each part
      // passed through Quoter().c.
      string schemaName = extent.MetadataProperties.TryGetValue("Schema", false, out schema) ? schema.Value as string : null;
      string tableName = extent.MetadataProperties.TryGetValue("Table", false, out table) ? table.Value as string : null;
      string name = Quoter().c(string.IsNullOrEmpty(tableName) ? extent.Name : tableName);
      return string.IsNullOrEmpty(schemaName) ? name : Quoter().c(schemaName) + "." + name;
    }

    private void AppendReturning(StringBuilder sql, DbExpression returning)
    {
      // Only a row constructor produces a returning part; any other value, null included, leaves
      // the statement without one. Each initializer is cast to PropertyExpression, so any other
      // expression kind throws InvalidCastException.
      DbNewInstanceExpressionEx row = returning as DbNewInstanceExpressionEx;
      if (row == null)
        return;
      List<string> columns = new List<string>();
      foreach (ExpressionBinding column in row.GetInitializers())
      {
        columns.Add(((PropertyExpression)column.Expression).PropertyName);
        scalarExpressions.Add(column.Expression.ToSpec());
      }
      WriteReturning(sql, columns);
    }

    private static PropertyExpression FirstProperty(DbExpression expression)
    {
      // Searches depth-first through binary and unary nodes and returns null when no property is
      // reached.
      PropertyExpression property = expression as PropertyExpression;
      if (property != null)
        return property;
      BinaryExpression binary = expression as BinaryExpression;
      if (binary != null)
        return FirstProperty(binary.Left()) ?? FirstProperty(binary.Right());
      UnaryExpression unary = expression as UnaryExpression;
      return unary != null ? FirstProperty(unary.Operand()) : null;
    }

    /// <summary>
    /// Values, columns of the target and the predicates the framework puts into data-change
    /// commands (comparisons joined by AND/OR, IS NULL, NOT).
    /// </summary>
    private void WriteExpression(StringBuilder sql, DbExpression expression)
    {
      // Nodes that combine other nodes are wrapped in parentheses: Id = 5 AND Name IS NULL becomes
      // ((Id = :p0) AND (Name IS NULL)) on a command without earlier parameters (names shown
      // before Quoter().c).
      ConstantExpression constant = expression as ConstantExpression;
      if (constant != null)
      {
        // The name counts every parameter already in the command, including ones added before this
        // builder ran: if two are present, the constant becomes :p2.
        string name = "p" + command.Parameters.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
        command.Parameters.Add(CreateParameter(name, constant.Value, constant));
        sql.Append(":");
        sql.Append(name);
        return;
      }
      if (expression is NullExpression)
      {
        sql.Append("NULL");
        return;
      }
      ParameterReferenceExpression parameter = expression as ParameterReferenceExpression;
      if (parameter != null)
      {
        // A parameter reference writes only its name and adds nothing to the command, so the
        // parameter itself has to be supplied elsewhere.
        sql.Append(":");
        sql.Append(parameter.ParameterName);
        return;
      }
      PropertyExpression property = expression as PropertyExpression;
      if (property != null)
      {
        // Only the column name is written, with no alias or table prefix.
        sql.Append(Quoter().c(property.PropertyName));
        return;
      }
      ComparisonExpression comparison = expression as ComparisonExpression;
      if (comparison != null)
      {
        sql.Append("(");
        WriteExpression(sql, comparison.Left());
        switch (comparison.ExpressionKind)
        {
          case DbExpressionKind.Equals: sql.Append(" = "); break;
          case DbExpressionKind.NotEquals: sql.Append(" <> "); break;
          case DbExpressionKind.GreaterThan: sql.Append(" > "); break;
          case DbExpressionKind.GreaterThanOrEquals: sql.Append(" >= "); break;
          case DbExpressionKind.LessThan: sql.Append(" < "); break;
          case DbExpressionKind.LessThanOrEquals: sql.Append(" <= "); break;
          // Any other comparison kind ends the build with NotSupportedException; by then the left
          // operand has already been appended.
          default: throw new NotSupportedException(comparison.ExpressionKind.ToString());
        }
        WriteExpression(sql, comparison.Right());
        sql.Append(")");
        return;
      }
      PredicateExpression predicate = expression as PredicateExpression;
      if (predicate != null)
      {
        sql.Append("(");
        WriteExpression(sql, predicate.Left());
        // Any predicate kind other than And is written as OR.
        sql.Append(predicate.IsKind(DbExpressionKind.And) ? " AND " : " OR ");
        WriteExpression(sql, predicate.Right());
        sql.Append(")");
        return;
      }
      IsNullExpression isNull = expression as IsNullExpression;
      if (isNull != null)
      {
        sql.Append("(");
        WriteExpression(sql, isNull.Operand());
        sql.Append(" IS NULL)");
        return;
      }
      // DbIsNullExpression is written as a negation; it is the node CommandTreeTranslator builds
      // for NOT.
      DbIsNullExpression not = expression as DbIsNullExpression;
      if (not != null)
      {
        sql.Append("(NOT ");
        WriteExpression(sql, not.Operand());
        sql.Append(")");
        return;
      }
      global::DbCastExpression cast = expression as global::DbCastExpression;
      if (cast != null)
      {
        // The cast itself is dropped, and only its operand is written.
        WriteExpression(sql, cast.Operand());
        return;
      }
      throw new NotSupportedException(string.Format("The expression kind '{0}' is not supported in data-change commands.", expression.ExpressionKind));
    }
  }

  /// <summary>
  /// A command without text yet; its text builder writes it when the command runs.
  /// </summary>
  internal class PlaceholderCommand : DbCommandBase
  {
    private string commandText;
    /// <summary>
    /// Parameters live in a collection taken from a new PgSqlCommand, and CreateDbParameter makes
    /// PgSqlDbParameter objects, so this placeholder holds the provider's own parameter types.
    /// </summary>
    private DbParameterCollection parameters = new Devart.Data.PostgreSql.PgSqlCommand().Parameters;

    public PlaceholderCommand()
    {
    }

    public override string CommandText
    {
      get { return commandText; }
      set { commandText = value; }
    }

    public override int CommandTimeout { get; set; }
    public override CommandType CommandType { get; set; }
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }
    protected override DbConnection DbConnection { get; set; }
    protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
    protected override DbTransaction DbTransaction { get; set; }
    public override void Cancel() { }
    /// <summary>
    /// All three execute methods throw InvalidOperationException, while Cancel and Prepare do
    /// nothing.
    /// </summary>
    public override int ExecuteNonQuery() { throw new InvalidOperationException("Placeholder command cannot be executed."); }
    public override object ExecuteScalar() { throw new InvalidOperationException("Placeholder command cannot be executed."); }
    public override void Prepare() { }
    protected override DbParameter CreateDbParameter() { return new Devart.Data.PostgreSql.PgSqlDbParameter(); }
    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw new InvalidOperationException("Placeholder command cannot be executed."); }
  }

  /// <summary>
  /// Which trees can be built as placeholder commands: the data-change trees.
  /// </summary>
  internal static class CommandTreeSupport
  {
    internal static bool IsSupported(CommandTreeBase tree)
    {
      // Any tree that is not a DmlStatement returns false.
      return tree is DmlStatement;
    }
  }
}
