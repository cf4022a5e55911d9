/*
 * Holds the data-change command trees and partial pieces of the query and function trees. Insert,
 * update and delete each pass their target binding through DmlStatement and keep their set
 * clauses, predicate and returning expression as given. Each reports its kind through Kind, which
 * is what tells the three apart. QueryCommandTree gains options, and setting them pushes their
 * parameter count into the tree.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  internal partial class QueryCommandTree
  {
    private List<ParameterReferenceExpression> parameters;
    private QueryOptions options;

    public QueryOptions Options()
    {
      return this.options;
    }

    /// <summary>
    /// A non-null value copies its ParameterCount through SetParameterCount. A null value clears
    /// the options but leaves any parameter count set by an earlier call.
    /// </summary>
    public void SetOptions(QueryOptions value)
    {
      this.options = value;
      if (value != null)
        SetParameterCount(value.ParameterCount);
    }
  }

  internal partial class FunctionCommandTree
  {
    private FunctionDescriptor parameters;
  }

  /// <summary>
  /// A data-change command on one table (the target): insert, update or delete.
  /// </summary>
  internal abstract class DmlStatement : CommandTreeBase
  {
    private ExpressionBinding target;

    /// <summary>
    /// The target is stored once and exposed read-only through Target; subclasses add the clauses
    /// their statement needs.
    /// </summary>
    protected DmlStatement(ExpressionBinding target)
    {
      this.target = target;
    }

    public ExpressionBinding Target()
    {
      return this.target;
    }
  }

  /// <summary>
  /// INSERT of the set clauses; Returning names the values read back (server-made keys).
  /// </summary>
  internal class InsertStatement : DmlStatement
  {
    private List<ExpressionBinding> setClauses;
    private DbExpression returning;

    public InsertStatement(ExpressionBinding target, List<ExpressionBinding> setClauses, DbExpression returning)
      : base(target)
    {
      this.setClauses = setClauses;
      this.returning = returning;
    }

    public List<ExpressionBinding> SetClauses()
    {
      return this.setClauses;
    }

    public DbExpression Returning()
    {
      return this.returning;
    }

    public override DbCommandTreeKind Kind()
    {
      return DbCommandTreeKind.Insert;
    }
  }

  /// <summary>
  /// UPDATE of the rows the predicate selects; Returning names the values read back.
  /// </summary>
  internal class UpdateCommandTree : DmlStatement
  {
    private DbExpression predicate;
    private List<ExpressionBinding> setClauses;
    private DbExpression returning;

    /// <summary>
    /// Arguments are stored by reference in the given order. The set clause list is not copied, so
    /// later changes by the caller show through SetClauses.
    /// </summary>
    public UpdateCommandTree(ExpressionBinding target, DbExpression predicate, List<ExpressionBinding> setClauses, DbExpression returning)
      : base(target)
    {
      this.predicate = predicate;
      this.setClauses = setClauses;
      this.returning = returning;
    }

    public DbExpression Predicate()
    {
      return this.predicate;
    }

    public List<ExpressionBinding> SetClauses()
    {
      return this.setClauses;
    }

    public DbExpression Returning()
    {
      return this.returning;
    }

    public override DbCommandTreeKind Kind()
    {
      return DbCommandTreeKind.Update;
    }
  }

  /// <summary>
  /// DELETE of the rows the predicate selects.
  /// </summary>
  internal class DeleteCommandTree : DmlStatement
  {
    private DbExpression predicate;

    public DeleteCommandTree(ExpressionBinding target, DbExpression predicate)
      : base(target)
    {
      this.predicate = predicate;
    }

    public DbExpression Predicate()
    {
      return this.predicate;
    }

    public override DbCommandTreeKind Kind()
    {
      return DbCommandTreeKind.Delete;
    }
  }
}
