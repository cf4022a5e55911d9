/*
 * Routes each schema action to its handler: a caller passes an action to one of the public Visit
 * overloads, and that overload forwards it unchanged to one abstract Visit* method that a concrete
 * visitor implements. The class holds no state, so one visitor instance can take any number of
 * actions in any order. The Visit overloads are not virtual, so the mapping from action type to
 * handler is fixed here, and subclasses can change only the handlers.
 */
namespace Devart.Common.Entity
{
  /// <summary>
  /// Visitor of schema actions: each action calls Visit with itself, which hands it to the
  /// visitor method for that job.
  /// </summary>
  internal abstract class ActionVisitorBase
  {
    /// <summary>
    /// Protected because the class is abstract; a subclass needs no base setup, since the base
    /// holds no fields.
    /// </summary>
    protected ActionVisitorBase()
    {
    }

    /// <summary>
    /// Overload resolution uses the compile-time type of the argument, so code that holds an action
    /// only through a base type cannot reach these overloads directly; the call has to be made with
    /// the action's own type.
    /// </summary>
    public void Visit(ConnectAction action)
    {
      VisitAddColumn(action);
    }

    public void Visit(ForeignKeyAction action)
    {
      VisitAddForeignKey(action);
    }

    public void Visit(ColumnAction action)
    {
      VisitAddPrimaryKey(action);
    }

    public void Visit(ParameterAction action)
    {
      VisitAlterColumn(action);
    }

    public void Visit(OpenAction action)
    {
      VisitAlterSequence(action);
    }

    public void Visit(IndexAction action)
    {
      VisitCreateIndex(action);
    }

    public void Visit(CreateSchemaAction action)
    {
      VisitCreateSchema(action);
    }

    public void Visit(CloseAction action)
    {
      VisitCreateSequence(action);
    }

    public void Visit(TableAction action)
    {
      VisitCreateTable(action);
    }

    public void Visit(CreateTriggerAction action)
    {
      VisitCreateTrigger(action);
    }

    public void Visit(DeleteRowsAction action)
    {
      VisitDeleteRows(action);
    }

    public void Visit(RollbackAction action)
    {
      VisitDropColumn(action);
    }

    public void Visit(DropConstraintAction action)
    {
      VisitDropConstraint(action);
    }

    public void Visit(DropIndexAction action)
    {
      VisitDropIndex(action);
    }

    public void Visit(DropPrimaryKeyAction action)
    {
      VisitDropPrimaryKey(action);
    }

    public void Visit(TransactionAction action)
    {
      VisitDropSchema(action);
    }

    public void Visit(ReadOnlyAction action)
    {
      VisitDropSequence(action);
    }

    public void Visit(DropTableAction action)
    {
      VisitDropTable(action);
    }

    public void Visit(DropTriggerAction action)
    {
      VisitDropTrigger(action);
    }

    public void Visit(InsertRowsAction action)
    {
      VisitInsertRows(action);
    }

    public void Visit(NameAction action)
    {
      VisitMoveTable(action);
    }

    public void Visit(RawSqlAction action)
    {
      VisitRawSql(action);
    }

    public void Visit(SqlAction action)
    {
      VisitRenameColumn(action);
    }

    public void Visit(ViewAction action)
    {
      VisitRenameIndex(action);
    }

    public void Visit(ExecuteAction action)
    {
      VisitRenameTable(action);
    }

    public void Visit(DisposeAction action)
    {
      VisitRestartSequence(action);
    }

    public void Visit(SqlFragmentAction action)
    {
      VisitSqlFragment(action);
    }

    public void Visit(UpdateRowsAction action)
    {
      VisitUpdateRows(action);
    }

    /// <summary>
    /// Each handler receives exactly the action type its Visit overload forwards, so the parameter
    /// type shows which action a handler gets: for example VisitAddColumn receives ConnectAction
    /// and VisitDropSchema receives TransactionAction.
    /// </summary>
    public abstract void VisitAddColumn(ConnectAction action);

    public abstract void VisitAddForeignKey(ForeignKeyAction action);

    public abstract void VisitAddPrimaryKey(ColumnAction action);

    public abstract void VisitAlterColumn(ParameterAction action);

    public abstract void VisitAlterSequence(OpenAction action);

    public abstract void VisitCreateIndex(IndexAction action);

    public abstract void VisitCreateSchema(CreateSchemaAction action);

    public abstract void VisitCreateSequence(CloseAction action);

    public abstract void VisitCreateTable(TableAction action);

    public abstract void VisitCreateTrigger(CreateTriggerAction action);

    public abstract void VisitDeleteRows(DeleteRowsAction action);

    public abstract void VisitDropColumn(RollbackAction action);

    public abstract void VisitDropConstraint(DropConstraintAction action);

    public abstract void VisitDropIndex(DropIndexAction action);

    public abstract void VisitDropPrimaryKey(DropPrimaryKeyAction action);

    public abstract void VisitDropSchema(TransactionAction action);

    public abstract void VisitDropSequence(ReadOnlyAction action);

    public abstract void VisitDropTable(DropTableAction action);

    public abstract void VisitDropTrigger(DropTriggerAction action);

    public abstract void VisitInsertRows(InsertRowsAction action);

    public abstract void VisitMoveTable(NameAction action);

    public abstract void VisitRawSql(RawSqlAction action);

    public abstract void VisitRenameColumn(SqlAction action);

    public abstract void VisitRenameIndex(ViewAction action);

    public abstract void VisitRenameTable(ExecuteAction action);

    public abstract void VisitRestartSequence(DisposeAction action);

    public abstract void VisitSqlFragment(SqlFragmentAction action);

    public abstract void VisitUpdateRows(UpdateRowsAction action);
  }
}
