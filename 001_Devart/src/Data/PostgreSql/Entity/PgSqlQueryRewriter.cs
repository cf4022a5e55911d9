using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  /// <summary>
  /// The pass over a converted PostgreSQL query tree that runs before the parameter rewriter.
  /// The tree rewriter and the SQL writer already give PostgreSQL its forms (casts of untyped
  /// parameters, LATERAL for APPLY, LIMIT/OFFSET), so every node is kept as it is.
  /// </summary>
  internal class PgSqlQueryRewriter : ExpressionTransformer
  {
    internal static readonly PgSqlQueryRewriter Instance = new PgSqlQueryRewriter();

    private PgSqlQueryRewriter()
    {
    }

    public void Rewrite(QueryCommandTree tree)
    {
      tree.SetRoot(tree.Root().Accept(this));
    }
  }
}
