/*
 * Describes a PostgreSQL or Amazon Redshift server by its type and version. ValidateVersion
 * rejects major versions below 8. FormatVersion builds the description text from the server type
 * and version. The SupportsVersion properties compare GetVersion() against feature thresholds.
 */
using System;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Text;
using Devart.Common.Entity;
using Devart.Data.PostgreSql;

namespace Devart.Data.PostgreSql.Entity
{
  internal class PostgreSqlServerManifest : Devart.Common.Entity.ServerVersionBase
  {
    private PgSqlServerType databaseType;

    public PostgreSqlServerManifest(PgSqlServerType databaseType, Version version) : base(version)
    {
      this.ServerType = databaseType;
    }

    #region Versions

    /// <summary>
    /// Any major version below 8 throws; every 8.x and later version passes.
    /// </summary>
    protected override void ValidateVersion(Version version)
    {
      if (version.Major < 8)
      {
        throw NotSupportedFor("PostgreSQL Server version 8.0 or higher");
      }
    }

    /// <summary>
    /// For example, PostgreSql with version 9.6 gives "PostgreSQL, 9.6". Major version 999 leaves
    /// out the version, giving just the server name. Any server type other than the two listed
    /// throws.
    /// </summary>
    protected override string FormatVersion(Version version)
    {
      StringBuilder builder = new StringBuilder();
      if (this.ServerType == PgSqlServerType.PostgreSql)
        builder.Append("PostgreSQL");
      else if(this.ServerType == PgSqlServerType.AmazonRedshift)
        builder.Append("Amazon Redshift");
      else
        throw ServerTypeErrors.UnexpectedServerType(this.ServerType);

      if (version.Major != 999)
      {
        builder.Append(", ");
        builder.Append(version.ToString());
      }
      return builder.ToString();
    }

    protected override string GetExtendedDescription()
    {
      return "PostgreSQL";
    }

  
    /// <summary>
    /// Each of these properties is true when the major version is above the threshold's major, or
    /// equal to it with a minor version at least the threshold's minor. For example, 8.3 supports
    /// 8.2 but not 8.4, and 10.0 supports every 9.x level.
    /// </summary>
    public bool SupportsVersion82
    {
      get
      {
        return GetVersion().Major > 8 || GetVersion().Major == 8 && GetVersion().Minor >= 2;
      }
    }

    public bool SupportsVersion84
    {
      get
      {
        return GetVersion().Major > 8 || GetVersion().Major == 8 && GetVersion().Minor >= 4;
      }
    }

    public bool SupportsVersion9
    {
      get
      {
        return GetVersion().Major >= 9;
      }
    }

    public bool SupportsVersion91
    {
      get
      {
        return GetVersion().Major > 9 || GetVersion().Major == 9 && GetVersion().Minor >= 1;
      }
    }

    public bool SupportsVersion92
    {
      get
      {
        return GetVersion().Major > 9 || GetVersion().Major == 9 && GetVersion().Minor >= 2;
      }
    }

    public bool SupportsVersion93
    {
      get
      {
        return GetVersion().Major > 9 || GetVersion().Major == 9 && GetVersion().Minor >= 3;
      }
    }

    public bool SupportsVersion94
    {
      get
      {
        return GetVersion().Major > 9 || GetVersion().Major == 9 && GetVersion().Minor >= 4;
      }
    }

    /// <summary>
    /// From version 10 onward only the major version is compared, so 10.0 and 10.5 give the same
    /// answers.
    /// </summary>
    public bool SupportsVersion10
    {
      get
      {
        return GetVersion().Major >= 10;
      }
    }

    public bool SupportsVersion11
    {
      get
      {
        return GetVersion().Major >= 11;
      }
    }

    public bool SupportsVersion13
    {
      get
      {
        return GetVersion().Major >= 13;
      }
    }

    public PgSqlServerType ServerType
    {
      get { return databaseType; }
      private set { databaseType = value; }
    }
    #endregion
  }
}
