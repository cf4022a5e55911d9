/*
 * Describes a table reference with an optional constraint name, a column list, two command parts
 * and a three-part name made of schema, table name and alias. Through INameSet, the first, second
 * and third names map onto schema, table name and alias, so generic name handling reads and writes
 * the same fields as the typed accessors. The inherited name list starts empty, but the column
 * list stays null until SetColumns is called. Lists are stored by reference, so later changes to a
 * passed-in list show through this object.
 */
using System;
using System.Collections.Generic;

namespace Devart.Common.Entity
{
    internal class TableDefinition2 : ListEntityBase, INameSet
    {
        private string constraintName;
        /// <summary>
        /// Columns and ReferencedColumns both return this one list, so a change made through either
        /// accessor is seen by the other.
        /// </summary>
        private List<string> columns;
        private CommandPart source;
        private CommandPart target;
        private string schema;
        private string tableName;
        private string alias;

        protected TableDefinition2()
        {
        }

        [Obsolete("Do not use this constructor explicitly. Use DbObjectFactory for creating an instance of this class.")]
        public static TableDefinition2 Create()
        {
            return new TableDefinition2();
        }

        public string ConstraintName()
        {
            return constraintName;
        }

        public void SetConstraintName(string value)
        {
            constraintName = value;
        }

        public List<string> Columns()
        {
            return columns;
        }

        public void SetColumns(List<string> value)
        {
            columns = value;
        }

        public CommandPart Source()
        {
            return source;
        }

        public void SetSource(CommandPart value)
        {
            source = value;
        }

        public CommandPart Target()
        {
            return target;
        }

        public void SetTarget(CommandPart value)
        {
            target = value;
        }

        public string Schema()
        {
            return schema;
        }

        string INameSet.GetFirstName()
        {
            return Schema();
        }

        public void SetSchema(string value)
        {
            schema = value;
        }

        void INameSet.SetFirstName(string value)
        {
            SetSchema(value);
        }

        /// <summary>
        /// The referenced table.
        /// </summary>
        public string GetSecondName()
        {
            // Gives the same value as the explicit INameSet.GetSecondName, so callers get the same
            // table name whether or not they go through the interface.
            return TableName();
        }

        /// <summary>
        /// The referenced columns, in the order of the key columns (Names).
        /// </summary>
        public List<string> ReferencedColumns()
        {
            // Returns the very list held for Columns, not a copy, and it is null while no columns
            // were set.
            return Columns();
        }

        public string TableName()
        {
            return tableName;
        }

        string INameSet.GetSecondName()
        {
            return TableName();
        }

        public void SetTableName(string value)
        {
            tableName = value;
        }

        void INameSet.SetSecondName(string value)
        {
            SetTableName(value);
        }

        public string Alias()
        {
            return alias;
        }

        string INameSet.GetThirdName()
        {
            return Alias();
        }

        public void SetAlias(string value)
        {
            alias = value;
        }

        void INameSet.SetThirdName(string value)
        {
            SetAlias(value);
        }
    }
}
