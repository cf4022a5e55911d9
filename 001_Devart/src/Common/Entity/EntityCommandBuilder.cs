/*
 * Turns a provider command tree into a CommandDefinition. Build first picks the command object,
 * then dispatches on the tree kind to a per-kind builder. Each non-query builder asks the subclass
 * for a text builder and fills it from the tree. It then hands both to the subclass's
 * BuildCommand, and for a placeholder command it also attaches the text builder to the result.
 * Subclasses supply the command, the text builder, the query build and the final definition.
 */
using System;
using System.Data.Common;

namespace Devart.Common.Entity
{
  internal abstract class EntityCommandBuilder
  {
    protected CommandTreeBase commandTree;

    protected abstract CommandDefinition BuildQueryCommand(QueryCommandTree tree, DbCommandBase cmd);
    protected abstract DbCommandBase CreateCommand();
    protected abstract CommandTextBuilder CreateCommandTextBuilder();
    protected abstract CommandDefinition BuildCommand(CommandTreeBase tree, DbCommandBase cmd, CommandTextBuilder helper);

    #region Constructors

    /// <summary>
    /// Private, so every instance has to come through the constructor that takes a non-null tree.
    /// </summary>
    private EntityCommandBuilder()
    {
    }

    public EntityCommandBuilder(CommandTreeBase tree)
    {
      if (tree == null)
      {
        throw new ArgumentNullException("tree");
      }

      commandTree = tree;
    }
    #endregion

    #region Methods
    public CommandDefinition Build()
    {
      DbCommandBase cmd;
      // A PlaceholderCommand needs both the config switch and a tree that CommandTreeSupport
      // accepts; otherwise the subclass's CreateCommand result is used.
      if (ProviderRegistry.TypeProvider().Config().UsePlaceholderCommands() && CommandTreeSupport.IsSupported(commandTree))
      {
        cmd = new PlaceholderCommand();
      }
      else
      {
        cmd = CreateCommand();
      }

      CommandDefinition result;

      switch (commandTree.Kind())
      {
        case DbCommandTreeKind.Query:
          result = BuildQueryCommand((QueryCommandTree)commandTree, cmd);
          break;
        case DbCommandTreeKind.Insert:
          result = BuildInsertCommand((InsertStatement)commandTree, cmd);
          break;
        case DbCommandTreeKind.Update:
          result = BuildUpdateCommand((UpdateCommandTree)commandTree, cmd);
          break;
        case DbCommandTreeKind.Delete:
          result = BuildDeleteCommand((DeleteCommandTree)commandTree, cmd);
          break;
        case DbCommandTreeKind.Function:
          result = BuildFunctionCommand((FunctionCommandTree)commandTree, cmd);
          break;
        default:
          // A kind outside these five ends in an exception, never a null result.
          throw ExceptionFactory.CreateCommandTreeKindError(commandTree.Kind());

      }
      return result;
    }

    protected virtual CommandDefinition BuildInsertCommand(InsertStatement tree, DbCommandBase cmd)
    {
      CommandTextBuilder scalarHelper = CreateCommandTextBuilder();

      // For a placeholder command the tree is passed to Scalar typed as DmlStatement, and the
      // filled text builder is stored on the result after BuildCommand. Otherwise the tree is
      // passed as its own type, and the result is returned as built.
      bool extended = cmd is PlaceholderCommand;
      if (cmd is PlaceholderCommand)
        scalarHelper.Scalar((DmlStatement)tree, (DbCommand)cmd);
      else
        scalarHelper.Scalar(tree, (DbCommand)cmd);
      CommandDefinition result = BuildCommand(tree, cmd, scalarHelper);
      if (extended)
        result.Scalar(scalarHelper);
      return result;
    }

    protected virtual CommandDefinition BuildUpdateCommand(UpdateCommandTree tree, DbCommandBase cmd)
    {
      CommandTextBuilder scalarHelper = CreateCommandTextBuilder();

      bool extended = cmd is PlaceholderCommand;
      if (cmd is PlaceholderCommand)
        scalarHelper.Scalar((DmlStatement)tree, (DbCommand)cmd);
      else
        scalarHelper.Scalar(tree, (DbCommand)cmd);
      CommandDefinition result = BuildCommand(tree, cmd, scalarHelper);
      if (extended)
        result.Scalar(scalarHelper);
      return result;
    }

    protected virtual CommandDefinition BuildDeleteCommand(DeleteCommandTree tree, DbCommandBase cmd)
    {
      CommandTextBuilder scalarHelper = CreateCommandTextBuilder();

      bool extended = cmd is PlaceholderCommand;
      if (cmd is PlaceholderCommand)
        scalarHelper.Scalar((DmlStatement)tree, (DbCommand)cmd);
      else
        scalarHelper.Scalar(tree, (DbCommand)cmd);
      CommandDefinition result = BuildCommand(tree, cmd, scalarHelper);
      if (extended)
        result.Scalar(scalarHelper);
      return result;
    }

    protected virtual CommandDefinition BuildFunctionCommand(FunctionCommandTree tree, DbCommandBase cmd)
    {
      CommandTextBuilder scalarHelper = CreateCommandTextBuilder();

      bool extended = cmd is PlaceholderCommand;
      // In placeholder mode, function trees go through Script instead of Scalar.
      if (cmd is PlaceholderCommand)
        scalarHelper.Script(tree, (DbCommand)cmd);
      else
        scalarHelper.Scalar(tree, (DbCommand)cmd);
      CommandDefinition result = BuildCommand(tree, cmd, scalarHelper);
      if (extended)
        result.Scalar(scalarHelper);
      return result;
    }

    #endregion
  }
}
