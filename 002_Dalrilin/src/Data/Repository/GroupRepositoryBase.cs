using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Group edits go into the group table of a DataSet and persist when its unit of work saves.
    /// Add gives the group the row's temporary id, so children can point at it before the save.
    /// </summary>
    public abstract class GroupRepositoryBase<TGroup, TRow>
        where TGroup : ObjectGroup, new()
        where TRow : GroupRow
    {
        public event EventHandler Changed;

        public void PerformChanged() => Changed?.Invoke(this, EventArgs.Empty);

        private readonly GroupTable<TRow> _table;

        protected GroupRepositoryBase(GroupTable<TRow> table)
        {
            _table = table;
        }

        public void Add(TGroup group)
        {
            var record = (TRow)_table.NewRow();
            record.SetField(_table.parent_idColumn, group.ParentId);
            record.SetField(_table.group_nameColumn, group.Name);
            record.SetField(_table.group_descriptionColumn, group.Description);
            _table.Rows.Add(record);
            group.Id = record.group_id;
        }

        public void Edit(TGroup group)
        {
            var record = _table.FindBygroup_id(group.Id);
            if (record == null)
            {
                return;
            }

            record.SetField(_table.parent_idColumn, group.ParentId);
            record.SetField(_table.group_nameColumn, group.Name);
            record.SetField(_table.group_descriptionColumn, group.Description);
        }

        public void Delete(TGroup group)
        {
            // The unit of work's RowDeleting handler moves the children up before the row is
            // marked Deleted.
            _table.FindBygroup_id(group.Id)?.Delete();
        }

        public IEnumerable<TGroup> GetAll()
        {
            return _table
                .Where(r => r.RowState != DataRowState.Deleted)
                .Select(CreateGroup);
        }

        public TGroup GetById(int id)
        {
            var row = _table.FindBygroup_id(id);
            return row == null ? null : CreateGroup(row);
        }

        private TGroup CreateGroup(TRow row)
        {
            return new TGroup
            {
                Id = row.group_id,
                ParentId = row.Field<int?>(_table.parent_idColumn),
                Name = row.Field<string>(_table.group_nameColumn),
                Description = row.Field<string>(_table.group_descriptionColumn),
            };
        }
    }
}
