/*
 * Declares the public enums and setting names of the PostgreSQL entity configuration: delete and
 * insert-null behaviours, GUID generation method, NULL ordering and flag-based query
 * optimizations. It also declares an internal interface exposing an authorization user name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Data.Common;
using Devart.Data.PostgreSql.Entity.Configuration;

namespace Devart.Data.PostgreSql.Entity.Configuration
{
  /// <summary>
  /// Members take the implicit values 0 to 3 in the same order and with the same names as the
  /// explicitly numbered Devart.Common.Entity.DeleteDatabaseBehaviour, so an int cast between the
  /// two lands on the same member. InsertNullBehaviour below pairs up the same way.
  /// </summary>
  public enum DeleteDatabaseBehaviour
  {
    ModelObjectsOnly,
    AllSchemaObjects,
    Schema,
    Database
  }

  public enum InsertNullBehaviour
  {
    InsertNull,
    InsertDefaultOrNull,
    InsertDefaultOrOmit,
    Omit
  }

  internal interface IAuthorizedConfiguration
  {
    string AuthorizationUsername
    {
      get; set;
    }
  }

  public enum NewGuidGenerationMethod
  {
    Default,
    UuidGenerateV1,
    UuidGenerateV1mc,
    UuidGenerateV4
  }

  public enum OrderByNullBehavior
  {
    Default,
    NullsFirst,
    NullsLast
  }

  /// <summary>
  /// Query generation optimizations.
  /// </summary>
  [FlagsAttribute]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  public enum QueryOptimizations
  {
    /// <summary>
    /// No optimization
    /// </summary>
    None = 0x0,

    SubQueryElimination = 0x1,

    /// <summary>
    /// Both optimizations are distinct single bits, so Default's 0x1 + 0x2 equals 0x1 | 0x2, which
    /// is 0x3.
    /// </summary>
    DetachQueryCompilationContext = 0x2,

    /// <summary>
    /// Default set of query generation optimizations.
    /// </summary>
    Default = SubQueryElimination + DetachQueryCompilationContext
  }

  /// <summary>
  /// EntityNamespace is the parent of this file's namespace, without the Configuration part.
  /// </summary>
  internal static class ConfigurationNames
  {
    public const string EntityNamespace = "Devart.Data.PostgreSql.Entity";
    public const string NewGuidGenerationMethod = "NewGuidGenerationMethod";
    public const string OrderByNullBehavior = "OrderByNullBehavior";
    public const string AuthorizationUsername = "AuthorizationUsername";
    public const string Extensions = "Extensions";
    public const string Extension = "Extension";
  }
}
