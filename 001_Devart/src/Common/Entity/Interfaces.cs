/*
 * Declares the contracts of the entity expression layer as explicit Get/Set method pairs rather
 * than properties. Query options and named expressions build on IExpressionArguments, which
 * supplies a name and an argument list. The remaining interfaces cover a three-part name, a
 * handler that writes SQL through an IndentedSqlWriter with a SqlContext, and writers that take
 * command definitions and flush.
 */
using System.Collections.Generic;

namespace Devart.Common.Entity
{
  internal interface IQueryOptions : IExpressionArguments, TypeFacetBase
  {
    string GetDatabaseName();
    void SetDatabaseName(string value);

    /// <summary>
    /// The schema name is read-only through this interface: there is no SetSchemaName beside it.
    /// </summary>
    string GetSchemaName();

    bool GetIsQuoted();
    void SetIsQuoted(bool value);

    bool GetIsReplaceable();
    void SetIsReplaceable(bool value);

    bool GetIsBatched();
    void SetIsBatched(bool value);

    bool GetIsAsynchronous();
    void SetIsAsynchronous(bool value);
  }

  internal interface IExpressionArguments : TypeFacetBase
  {
    string GetName();
    void SetName(string value);
    List<DbExpression> GetArguments();
  }

  internal interface INamedExpression : IExpressionArguments, TypeFacetBase
  {
    string GetNamespace();
    void SetNamespace(string value);

    string GetAlias();
    void SetAlias(string value);

    bool GetIsDistinct();
    void SetIsDistinct(bool value);

    string GetTypeName();
    void SetTypeName(string value);
  }

  internal interface INameSet
  {
    string GetFirstName();
    void SetFirstName(string value);

    string GetSecondName();
    void SetSecondName(string value);

    string GetThirdName();
    void SetThirdName(string value);
  }

  internal interface IExpressionVisitorHandler
  {
    void Handle(IndentedSqlWriter writer, SqlContext context);
  }

  internal interface IExpressionWriter
  {
    void Write(CommandDefinition commandDefinition);
    void Flush();
  }

  /// <summary>
  /// A provider is a writer itself and also hands out a writer for a given DbConnectionBase.
  /// </summary>
  internal interface IConnectionProvider : IExpressionWriter
  {
    IExpressionWriter GetConnection(DbConnectionBase connection);
  }
}
