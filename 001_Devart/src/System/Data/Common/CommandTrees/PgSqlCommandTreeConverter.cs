/*
 * PostgreSQL converter that translates through PostgreSqlCommandTreeRewriter. After the base query
 * conversion it runs PgSqlQueryRewriter and then ParameterRewriter on the query tree; their return
 * values are unused, so they act on the tree object itself.
 */
using Devart.Common.Entity;
using Devart.Data.PostgreSql.Entity;

namespace System.Data.Common.CommandTrees
{
  internal class PgSqlCommandTreeConverter : CommandTreeConverter
  {
    public PgSqlCommandTreeConverter(ProviderManifestBase provider)
      : base(provider)
    {
    }

    protected override CommandTreeBase ConvertQueryTree(DbQueryCommandTree tree)
    {
      QueryCommandTree result = (QueryCommandTree)base.ConvertQueryTree(tree);
      PgSqlQueryRewriter.Instance.Rewrite(result);
      ParameterRewriter.Rewrite(result);
      return result;
    }

    protected override CommandTreeTranslator CreateTranslator()
    {
      return new PostgreSqlCommandTreeRewriter(GetProvider());
    }
  }
}
