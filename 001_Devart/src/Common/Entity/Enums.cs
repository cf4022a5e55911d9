/*
 * Declares the shared enums of the entity layer. The two public behaviour enums have explicit
 * values and are kept out of editor member lists by EditorBrowsable(Never).
 */
using System;

namespace Devart.Common.Entity
{
  internal enum DbCommandTreeKind
  {
    Query = 0, Update = 1, Insert = 2, Delete = 3, Function = 4,
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public enum InsertNullBehaviour
  {
    InsertNull = 0,
    InsertDefaultOrNull = 1,
    InsertDefaultOrOmit = 2,
    Omit = 3
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public enum DeleteDatabaseBehaviour
  {
    ModelObjectsOnly = 0,
    AllSchemaObjects = 1,
    Schema = 2,
    Database = 3
  }

  internal enum LikeType
  {
    None = 0, StartsWith = 1, Contains = 2, EndsWith = 3,
  }

  internal enum PrimitiveTypeKind
  {
    Default = 0, Binary = 1, Boolean = 2, Byte = 3, DateTime = 4, Decimal = 5, Double = 6, Guid = 7, Single = 8, SByte = 9, Int16 = 10, Int32 = 11, Int64 = 12, String = 13, Time = 14, DateTimeOffset = 15, Geometry = 16, Geography = 17,
    /// <summary>
    /// CollectionType is 1001, outside the 0–17 range of the scalar kinds; Default (0) is the value
    /// an unassigned field of this type holds.
    /// </summary>
    CollectionType = 1001
  }

  internal enum LikeOperator
  {
    Like = 0, ILike = 1, SimilarTo = 2,
  }

  [Flags]
  internal enum SqlOptionFlags
  {
    /// <summary>
    /// Both equals Enabled | Indented (1 | 2 = 3).
    /// </summary>
    None = 0, Enabled = 1, Indented = 2, Both = 3,
  }

  internal enum CommandPart
  {
    Unspecified = 0, Select = 1, From = 2, Where = 3, GroupBy = 4, OrderBy = 5,
  }

  internal enum ParameterMode
  {
    In = 0, Out = 1, InOut = 2, ReturnValue = 3,
  }
}
