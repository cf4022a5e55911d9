/*
 * Wraps an inner ADO.NET command for the PostgreSQL entity provider and adjusts its parameters
 * around each execution. Before a run, PrepareParameters removes Char-typed parameters whose names
 * appear in the supplied list, and the shared parameter builder prepares the remaining ones for
 * the server version. After the run, RestoreParameters resets them. Reader execution first offers
 * metadata queries to an interceptor. Only if no reader comes back does it call the inner command.
 * Either reader is then wrapped together with the expected result types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Devart.Common;
using Devart.Common.Entity;

namespace Devart.Data.PostgreSql.Entity
{
  internal class PgSqlEntityCommand : EntityCommandBase, ICloneable
  {
    private ServerVersionBase serverVersion;
    private List<string> charParameterNames;
    private PostgreSqlServerManifest commandTree;

    #region Ctors

    /// <summary>
    /// This convenience form passes an empty name list, so PrepareParameters never removes a
    /// parameter.
    /// </summary>
    public PgSqlEntityCommand(DbCommandBase command, CommandTreeBase ctds, List<TypeFacetBase> cts, PostgreSqlServerManifest db, DmlCommandBuilder ett)
      : this(command, ctds, cts, db, ett, new List<string>())
    {
    }

    public PgSqlEntityCommand(DbCommandBase command, CommandTreeBase ctds, List<TypeFacetBase> cts, PostgreSqlServerManifest db, DmlCommandBuilder ett, List<string> ss)
      : base(command, ctds, cts)
    {
      SetCommandTree(db);
      // The same manifest object serves two roles: it is the command tree, and it is the server
      // version handed to the parameter builder and returned by GetParameterBinder.
      serverVersion = db;
      SetCommandBuilder(ett);
      charParameterNames = ss;
    }

    #endregion

    #region Overrides

    public override void Prepare()
    {
      base.Prepare();
    }

    /// <summary>
    /// Parameters are prepared only when the inner command has any. RestoreParameters does its own
    /// count check, so it is called unconditionally after execution.
    /// </summary>
    public override int ExecuteNonQuery()
    {
      if (GetInnerCommand().Parameters.Count > 0)
      {
        PrepareParameters();
      }
      int rc = base.ExecuteNonQuery();
      RestoreParameters();
      return rc;
    }

    public override object ExecuteScalar()
    {
      if (GetInnerCommand().Parameters.Count > 0)
      {
        PrepareParameters();
      }
      object rc = base.ExecuteScalar();
      RestoreParameters();
      return rc;
    }

    #endregion

    #region Virtual methods

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior Behavior)
    {
      DbDataReader rc = base.ExecuteDbDataReader(Behavior);
      RestoreParameters();
      return rc;
    }

    #endregion

    #region Internal methods

    internal new PostgreSqlServerManifest GetCommandTree()
    {
      return commandTree;
    }

    private void SetCommandTree(PostgreSqlServerManifest value)
    {
      commandTree = value;
    }

    #endregion

    #region Implementation of IAdoNetAdapter

    protected override EntityDataReaderBase CreateEntityReader(CommandBehavior Behavior)
    {
      DbDataReader res = null;

      // A positive segment count sends the command through the metadata interceptor first. If the
      // interceptor returns null, the inner command runs normally further down.
      int limit = MetadataQueryCatalog.CountSegments(CommandText);
      if (limit > 0)
      {
        MetadataReaderInterceptor reader = new MetadataReaderInterceptor(this, GetCommandTree());
        res = reader.InterceptReader(limit);
      }

      // This runs even when the interceptor already supplied a reader, so parameters end up in
      // prepared form on both paths.
      PrepareParameters();

      if (res == null)
      {
        res = GetInnerCommand().ExecuteReader(Behavior);
      }
      return new SqlFunctionCallNode(res, GetResultTypes());
    }

    private void PrepareParameters()
    {
      if (GetInnerCommand().Parameters.Count > 0 && charParameterNames.Count > 0)
      {
        // The loop walks backwards so that a removal does not shift the items still to be visited.
        // Example with [a, b, c] where b is Char and its name is listed: i=2 keeps c, i=1 removes
        // b, i=0 keeps a. RestoreParameters later resets only the parameters still present.
        for (int i = GetInnerCommand().Parameters.Count - 1; i >= 0; i--)
        {
          PgSqlDbParameter parameter = (PgSqlDbParameter)GetInnerCommand().Parameters[i];
          if (parameter.PgSqlType == PgSqlType.Char && charParameterNames.Contains(parameter.ParameterName))
          {
            GetInnerCommand().Parameters.Remove(parameter);
          }
        }
      }

      if (GetInnerCommand().Parameters.Count > 0)
      {
        PgSqlParameterBuilder.Instance.BuildParameters(GetInnerCommand().Parameters.Cast<DbParameter>(), serverVersion);
      }
    }

    private void RestoreParameters()
    {
      if (GetInnerCommand().Parameters.Count > 0)
      {
        PgSqlParameterBuilder.Instance.ResetParameters(GetInnerCommand().Parameters.Cast<DbParameter>(), serverVersion);
      }
    }

    public bool IsParameterCheckEnabled()
    {
      // Reports false, and the setter below does nothing, when the inner command is not a
      // PgSqlCommand.
      PgSqlCommand command = GetInnerCommand() as PgSqlCommand;
      return command != null && command.ParameterCheck;
    }

    public void SetParameterCheckEnabled(bool value)
    {
      PgSqlCommand command = GetInnerCommand() as PgSqlCommand;
      if (command != null)
        command.ParameterCheck = value;
    }

    /// <summary>
    /// Requires an inner command that implements ICloneable. For a PgSqlCommand, the cloned
    /// parameter set is cleared and refilled with clones of this command's parameters. The new
    /// wrapper shares the same char-name list instance and the same command tree.
    /// </summary>
    public override object Clone()
    {
      ICloneable c = GetInnerCommand() as ICloneable;

      if (c == null)
        throw new InvalidOperationException("Clonable command waiting.");

      DbCommandBase rc = (DbCommandBase)c.Clone();

      if (rc is PgSqlCommand)
      {
        PgSqlCommand cmd = (PgSqlCommand)rc;
        cmd.Parameters.Clear();
        foreach (PgSqlDbParameter par in Parameters)
        {
          cmd.Parameters.Add(par.Clone());
        }
      }
      return new PgSqlEntityCommand(rc, GetCommandDefinition(), GetResultTypes(), GetCommandTree(), GetCommandBuilder(), charParameterNames);
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    protected override DbParameter CreateDbParameter()
    {
      return new PgSqlDbParameter();
    }

    protected override SqlBuilderBase GetSqlBuilder()
    {
      return SqlNullNode.Instance;
    }

    public override ServerVersionBase GetParameterBinder()
    {
      return serverVersion;
    }
    #endregion
  }
}
