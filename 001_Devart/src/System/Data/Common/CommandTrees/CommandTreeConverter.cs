/*
 * Converts Entity Framework command trees into the provider's CommandTreeBase trees. ConvertTree
 * checks the runtime tree type and sends it to the matching converter. Each converter asks the
 * subclass for a fresh translator, sets the command kind on it first, and then translates the
 * parts of the tree. Subclasses supply the translator and may override query conversion or the
 * query tree type.
 */
using System.Collections.Generic;
using Devart.Common.Entity;

namespace System.Data.Common.CommandTrees
{
  internal abstract class CommandTreeConverter
  {
    private ProviderManifestBase provider;

    protected abstract CommandTreeTranslator CreateTranslator();

    /// <summary>
    /// The manifest is set once here; subclasses read it through GetProvider.
    /// </summary>
    public CommandTreeConverter(ProviderManifestBase provider)
    {
      SetProvider(provider);
    }

    internal ProviderManifestBase GetProvider()
    {
      return provider;
    }

    private void SetProvider(ProviderManifestBase value)
    {
      provider = value;
    }

    public CommandTreeBase ConvertTree(DbCommandTree tree)
    {
      return ConvertCore(tree);
    }

    private CommandTreeBase ConvertCore(DbCommandTree tree)
    {
      if (tree == null)
      {
        throw new ArgumentNullException("tree");
      }

      CommandTreeBase result;
      if (tree is DbQueryCommandTree)
        result = ConvertQueryTree((DbQueryCommandTree)tree);
      else if (tree is DbInsertCommandTree)
        result = ConvertInsert((DbInsertCommandTree)tree);
      else if (tree is DbUpdateCommandTree)
        result = ConvertUpdate((DbUpdateCommandTree)tree);
      else if (tree is DbDeleteCommandTree)
        result = ConvertDelete((DbDeleteCommandTree)tree);
      else if (tree is DbFunctionCommandTree)
        result = ConvertFunction((DbFunctionCommandTree)tree);
      else
        throw new NotSupportedException(string.Format("Unexpected command tree type {0}.", tree.GetType().FullName));

      return result;
    }

    protected virtual CommandTreeBase ConvertQueryTree(DbQueryCommandTree tree)
    {
      CommandTreeTranslator translator;
      QueryCommandTree result;
      TranslateQuery(tree, out result, out translator);
      return result;
    }

    /// <summary>
    /// Also returns the translator, so a caller can keep using it after translation.
    /// </summary>
    protected void TranslateQuery(DbQueryCommandTree tree, out QueryCommandTree queryTree, out CommandTreeTranslator translator)
    {
      translator = CreateTranslator();
      translator.SetKind(Devart.Common.Entity.DbCommandTreeKind.Query);
      // C# evaluates arguments left to right, so the root is translated before Parameters() is
      // read. Complete runs after the tree is built, and Options are read last.
      queryTree = CreateQueryTree(translator.Translate(tree.Query), translator.Parameters());
      translator.Complete();
      queryTree.SetOptions(translator.Options());
    }

    private CommandTreeBase ConvertInsert(DbInsertCommandTree tree)
    {
      CommandTreeTranslator translator = CreateTranslator();
      translator.SetKind(Devart.Common.Entity.DbCommandTreeKind.Insert);
      // Arguments run left to right, so the target is translated before the set clauses; a missing
      // returning clause stays null.
      return new InsertStatement(translator.Translate(tree.Target), translator.Translate(tree.SetClauses),
        tree.Returning == null ? null : translator.TranslateReturning(tree.Returning));
    }

    private CommandTreeBase ConvertUpdate(DbUpdateCommandTree tree)
    {
      CommandTreeTranslator translator = CreateTranslator();
      translator.SetKind(Devart.Common.Entity.DbCommandTreeKind.Update);
      // Translation order here is target, predicate, set clauses, then returning.
      return new UpdateCommandTree(translator.Translate(tree.Target), translator.TranslatePredicate(tree.Predicate),
        translator.Translate(tree.SetClauses),
        tree.Returning == null ? null : translator.TranslateReturning(tree.Returning));
    }

    private CommandTreeBase ConvertDelete(DbDeleteCommandTree tree)
    {
      CommandTreeTranslator translator = CreateTranslator();
      translator.SetKind(Devart.Common.Entity.DbCommandTreeKind.Delete);
      return new DeleteCommandTree(translator.Translate(tree.Target), translator.TranslatePredicate(tree.Predicate));
    }

    private CommandTreeBase ConvertFunction(DbFunctionCommandTree tree)
    {
      CommandTreeTranslator translator = CreateTranslator();
      translator.SetKind(Devart.Common.Entity.DbCommandTreeKind.Function);
      // A function tree with no result type keeps null instead of a translated type.
      return new FunctionCommandTree(translator.TranslateFunction(tree.EdmFunction),
        tree.ResultType == null ? null : translator.Translate(tree.ResultType));
    }

    protected virtual QueryCommandTree CreateQueryTree(Devart.Common.Entity.DbExpression root, List<ParameterReferenceExpression> parameters)
    {
      return new QueryCommandTree(root, parameters);
    }
  }
}
