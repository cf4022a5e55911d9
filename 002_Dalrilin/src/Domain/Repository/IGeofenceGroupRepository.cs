/*
 * Geofence group storage with add, edit, delete, list and fetch by integer id, plus a Changed
 * event and PerformChanged.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IGeofenceGroupRepository
    {
        event EventHandler Changed;
        void PerformChanged();
        void Add(GeofenceGroup entity);
        void Edit(GeofenceGroup entity);
        void Delete(GeofenceGroup entity);
        IEnumerable<GeofenceGroup> GetAll();
        GeofenceGroup GetById(int id);
    }
}
