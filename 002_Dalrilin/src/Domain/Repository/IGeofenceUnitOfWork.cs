using System;

namespace Dalrilin.Domain.Repository
{
    public interface IGeofenceUnitOfWork
    {
        IGeofenceRepository GeofenceRepository { get; }
        IGeofenceGroupRepository GeofenceGroupRepository { get; }
        /// <summary>
        /// Raised after a failed save, once all unsaved local edits have been discarded.
        /// </summary>
        event EventHandler Rollback;

        void LoadZones();
        void SaveZones();
        bool HasChanges();
        void RejectChanges();
    }
}
