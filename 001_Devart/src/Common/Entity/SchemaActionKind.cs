/*
 * Tags schema actions such as RawSqlAction. The values are implicit and count up from 0, so
 * inserting a name shifts every later value.
 */
namespace Devart.Common.Entity
{
  /// <summary>
  /// Kinds of schema actions.
  /// </summary>
  internal enum SchemaActionKind
  {
    Close, Column, Connect, Dispose, Execute, ForeignKey, Index, Name, Open, Parameter, ReadOnly, Rollback, Sql, Table, Transaction, View, CreateSchema, CreateTrigger, DropTrigger, DropConstraint, DropIndex, DropPrimaryKey, DropTable, InsertRows, UpdateRows, DeleteRows, RawSql, SqlFragment
  }
}
