/*
 * Maps Trailer objects to and from rows of the Trailer table in the shared DataSet. Add, Edit and
 * Delete change rows through SetFields, and GetAll and GetById build new objects through
 * CreateTrailer. Besides the id, only the parent, name, code and description are mapped. Changed
 * is raised only when a caller invokes PerformChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Trailer edits go into the in-memory DataSet and persist when TrailerUnitOfWork saves it.
    /// </summary>
    public class TrailerRepository : ITrailerRepository
    {
        public event EventHandler Changed;

        public void PerformChanged() => Changed?.Invoke(this, EventArgs.Empty);

        private readonly TrailerDataSet _dataSet;

        public TrailerRepository(TrailerDataSet dataSet)
        {
            _dataSet = dataSet;
        }

        public void Add(Trailer trailer)
        {
            // The row is filled before it joins the table, so it is added with all of its fields
            // already set.
            var record = _dataSet.Trailer.NewTrailerRow();
            SetFields(record, trailer);
            _dataSet.Trailer.AddTrailerRow(record);
        }

        public void Edit(Trailer trailer)
        {
            var record = _dataSet.Trailer.FindBytrailer_id(trailer.Id);
            // A missing id is ignored without error.
            if (record == null)
            {
                return;
            }

            SetFields(record, trailer);
        }

        public void Delete(Trailer trailer)
        {
            // A missing id does nothing. A row added since the last save is removed outright,
            // while a loaded row is only marked Deleted until the save.
            _dataSet.Trailer.FindBytrailer_id(trailer.Id)?.Delete();
        }

        public IEnumerable<Trailer> GetAll()
        {
            // Deleted rows would throw on field access, so they are skipped. The query is
            // deferred, so every enumeration rebuilds the objects.
            return _dataSet.Trailer
                .Where(r => r.RowState != DataRowState.Deleted)
                .Select(CreateTrailer);
        }

        public Trailer GetById(long id)
        {
            var row = _dataSet.Trailer.FindBytrailer_id(id);
            return row == null ? null : CreateTrailer(row);
        }

        /// <summary>
        /// SetField stores a null property as DBNull. The key column is left untouched.
        /// </summary>
        private void SetFields(TrailerDataSet.TrailerRow record, Trailer trailer)
        {
            record.SetField(_dataSet.Trailer.parent_idColumn, trailer.ParentId);
            record.SetField(_dataSet.Trailer.trailer_nameColumn, trailer.Name);
            record.SetField(_dataSet.Trailer.trailer_codeColumn, trailer.Code);
            record.SetField(_dataSet.Trailer.trailer_descriptionColumn, trailer.Description);
        }

        private Trailer CreateTrailer(TrailerDataSet.TrailerRow row)
        {
            // An empty column gives null for every mapped property.
            return new Trailer
            {
                Id = row.trailer_id,
                ParentId = row.Field<int?>(_dataSet.Trailer.parent_idColumn),
                Name = row.Field<string>(_dataSet.Trailer.trailer_nameColumn),
                Code = row.Field<string>(_dataSet.Trailer.trailer_codeColumn),
                Description = row.Field<string>(_dataSet.Trailer.trailer_descriptionColumn),
            };
        }
    }
}
