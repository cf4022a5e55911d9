/*
 * PostgreSQL command builder that creates PgSqlCommand objects and PgSqlInsertWriter text builders
 * and wraps results in PgSqlEntityCommand with the manifest. Queries skip the text-builder path
 * and are generated directly by PgSqlSqlGenerator.
 */
using System.Collections.Generic;
using Devart.Common;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  internal class PgSqlEntityCommandBuilder : EntityCommandBuilder
  {
    private PostgreSqlServerManifest m_manifest;

    public PgSqlEntityCommandBuilder(CommandTreeBase tree, PostgreSqlServerManifest manifest)
      : base(tree)
    {
      m_manifest = manifest;
    }

    protected override DbCommandBase CreateCommand()
    {
      return new PgSqlCommand();
    }

    protected override CommandDefinition BuildCommand(CommandTreeBase tree, DbCommandBase cmd, CommandTextBuilder scalarHelper)
    {
      // The cast holds because CreateCommandTextBuilder below only returns PgSqlInsertWriter; its
      // returning columns are passed on to the command.
      PgSqlInsertWriter dmlHelper = (PgSqlInsertWriter)scalarHelper;
      return new PgSqlEntityCommand(cmd, tree, scalarHelper.ScalarExpressions(), m_manifest, scalarHelper, dmlHelper.ReturningColumns);
    }

    protected override CommandTextBuilder CreateCommandTextBuilder()
    {
      return new PgSqlInsertWriter(m_manifest);
    }

    protected override CommandDefinition BuildQueryCommand(QueryCommandTree tree, DbCommandBase cmd)
    {
      // The cmd argument is not used, so a query never runs through the PlaceholderCommand that
      // Build may have chosen.
      PgSqlCommand command = (PgSqlCommand)CreateCommand();
      List<TypeFacetBase> scalarExpressions = null;
      PgSqlSqlGenerator generator;

      // Adds one parameter per tree parameter, typed from its facets. After GenerateSql, those the
      // generator lists as optional are removed by name.
      foreach (ParameterReferenceExpression parameter in tree.Parameters())
      {
        PgSqlDbParameter p = new PgSqlDbParameter();
        p.ParameterName = parameter.ParameterName;
        PgSqlParameterBuilder.Instance.InitializeParameter(p, (TypeFacetBase)parameter);
        command.Parameters.Add(p);
      }

      generator = new PgSqlSqlGenerator(m_manifest);
      command.CommandText = generator.GenerateSql(tree, out scalarExpressions);

      if (generator.OptionalParameters().Count > 0)
      {
        foreach (string optionalParam in generator.OptionalParameters())
        {
          command.Parameters.RemoveAt(command.Parameters.IndexOf(optionalParam));
        }
      }

      return new PgSqlEntityCommand(command, null, scalarExpressions, m_manifest, null);
    }

    protected override CommandDefinition BuildFunctionCommand(FunctionCommandTree tree, DbCommandBase cmd)
    {
      PgSqlEntityCommand result = (PgSqlEntityCommand)base.BuildFunctionCommand(tree, cmd);

      // Parameter checking is switched on only when the manifest reports version 11 support.
      if (m_manifest.SupportsVersion11)
        result.SetParameterCheckEnabled(true);

      return result;
    }

  }

}
