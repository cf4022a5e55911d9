/*
 * Geofence storage with add, edit, delete, list and fetch by long id, plus a Changed event and
 * PerformChanged.
 */
using System;
using System.Collections.Generic;
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IGeofenceRepository
    {
        event EventHandler Changed;
        void PerformChanged();
        void Add(Geofence entity);
        void Edit(Geofence entity);
        void Delete(Geofence entity);
        IEnumerable<Geofence> GetAll();
        Geofence GetById(long id);
    }
}
