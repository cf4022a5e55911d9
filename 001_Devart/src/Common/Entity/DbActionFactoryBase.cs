/*
 * Supplies one virtual creation method per action class, each returning a new object on every call
 * with no caching or shared state. A provider subclass can override single methods to hand out
 * derived actions; the PostgreSql DbActionFactory derives from this class without overrides and is
 * kept as one instance in its static Instance field. Most methods delegate to the action's static
 * Create. The result type in each signature, not the method name, tells which action comes back:
 * for example CreateCommitAction yields a CreateSchemaAction and CreateReaderAction yields a
 * CreateTriggerAction.
 */
namespace Devart.Common.Entity
{
  /// <summary>
  /// A base class for factories that create actions.
  /// </summary>
  internal abstract class DbActionFactoryBase
  {
    /// <summary>
    /// Passed as the message of the Obsolete attribute on each action's static Create, so uses of
    /// Create outside this factory are flagged and pointed at DbActionFactory. It has to be a const
    /// because attribute arguments must be compile-time constants, and it is internal so the action
    /// classes in this assembly can refer to it.
    /// </summary>
    internal const string ConstructorWarning = "Do not use this constructor explicitly. Use DbActionFactory for creating an instance of this class.";

    /// <summary>
    /// Initializes a new instance of the DbActionFactoryBase class.
    /// </summary>
    protected DbActionFactoryBase()
    {
    }

    /// <summary>
    /// Every creation method is virtual and builds a fresh action, so an override changes only the
    /// concrete object one provider returns while callers keep the base signature.
    /// </summary>
    public virtual ConnectAction CreateConnectAction()
    {
      return ConnectAction.Create();
    }


    public virtual ParameterAction CreateParameterAction()
    {
      return ParameterAction.Create();
    }


    public virtual RollbackAction CreateRollbackAction()
    {
      return RollbackAction.Create();
    }


    public virtual SqlAction CreateSqlAction()
    {
      return SqlAction.Create();
    }


    public virtual TableAction CreateTableAction()
    {
      return TableAction.Create();
    }


    /// <summary>
    /// Produces a DropTableAction; the same name-versus-type pattern recurs in several methods
    /// below, so pick a method by its return type.
    /// </summary>
    public virtual DropTableAction CreateCommandAction()
    {
      return DropTableAction.Create();
    }


    public virtual ExecuteAction CreateExecuteAction()
    {
      return ExecuteAction.Create();
    }


    public virtual NameAction CreateNameAction()
    {
      return NameAction.Create();
    }


    public virtual ColumnAction CreateColumnAction()
    {
      return ColumnAction.Create();
    }


    public virtual DropPrimaryKeyAction CreateConstraintAction()
    {
      return DropPrimaryKeyAction.Create();
    }


    public virtual ForeignKeyAction CreateForeignKeyAction()
    {
      return ForeignKeyAction.Create();
    }


    public virtual DropConstraintAction CreateReferenceAction()
    {
      return DropConstraintAction.Create();
    }


    public virtual IndexAction CreateIndexAction()
    {
      return IndexAction.Create();
    }


    public virtual DropIndexAction CreateProcedureAction()
    {
      return DropIndexAction.Create();
    }


    public virtual ViewAction CreateViewAction()
    {
      return ViewAction.Create();
    }


    public virtual CreateSchemaAction CreateCommitAction()
    {
      // The global:: prefix is needed because this class has its own method named
      // CreateSchemaAction, and inside the class the bare name would bind to that method group
      // instead of the type.
      return global::Devart.Common.Entity.CreateSchemaAction.Create();
    }


    public virtual TransactionAction CreateTransactionAction()
    {
      return TransactionAction.Create();
    }


    public virtual CloseAction CreateCloseAction()
    {
      return CloseAction.Create();
    }


    public virtual OpenAction CreateOpenAction()
    {
      return OpenAction.Create();
    }


    public virtual DisposeAction CreateDisposeAction()
    {
      return DisposeAction.Create();
    }


    public virtual ReadOnlyAction CreateReadOnlyAction()
    {
      return ReadOnlyAction.Create();
    }


    public virtual CreateTriggerAction CreateReaderAction()
    {
      return CreateTriggerAction.Create();
    }


    public virtual DropTriggerAction CreateDataAction()
    {
      return DropTriggerAction.Create();
    }


    public virtual RawSqlAction CreateQueryAction()
    {
      // Uses new directly rather than a static Create, so RawSqlAction's constructor must be
      // reachable from here, unlike the protected constructors of the action classes shown.
      return new RawSqlAction();
    }


    public virtual SqlFragmentAction CreateBatchAction()
    {
      return new SqlFragmentAction();
    }


    public virtual InsertRowsAction CreateScriptAction()
    {
      return InsertRowsAction.Create();
    }


    public virtual UpdateRowsAction CreateViewRowAction()
    {
      return UpdateRowsAction.Create();
    }


    /// <summary>
    /// This method's name is what forces the global:: qualification in CreateCommitAction.
    /// </summary>
    public virtual DeleteRowsAction CreateSchemaAction()
    {
      return DeleteRowsAction.Create();
    }
  }
}
