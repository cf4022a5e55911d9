/*
 * Contract for a geofence unit of work: shared repositories, loading, saving, change checks and a
 * rollback notification.
 */
using System;

namespace Dalrilin.Domain.Repository
{
    public interface IGeofenceUnitOfWork
    {
        IGeofenceRepository GeofenceRepository { get; }
        IGeofenceGroupRepository GeofenceGroupRepository { get; }
        event EventHandler Rollback;

        void LoadZones();
        void SaveZones();
        bool HasChanges();
        void RejectChanges();
    }
}
