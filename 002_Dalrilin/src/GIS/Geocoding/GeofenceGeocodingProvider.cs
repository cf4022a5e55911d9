/*
 * Answers reverse geocoding from geofences: a point's address becomes the name of the
 * smallest-area geofence whose polygon intersects it, optionally followed by its description on a
 * second line. Geofences are held in a list that is reloaded from the repository once it is older
 * than 30 seconds, while settings are read on every call. ReverseGeocoding refreshes the list
 * first and then reads it under a read lock.
 */
using System;
using System.Linq;
using System.Threading;
using IPoint = NetTopologySuite.Geometries.Point;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using DigitalValue = Dalrilin.Domain.Model.Range<System.DateTime>;

namespace Dalrilin.GIS.Geocoding
{
    public class GeofenceGeocodingProvider : IGeocodingProvider, IDisposable
    {
        private readonly IGeocodingSettingsRepository _settingsRepository;
        private readonly IGeofenceRepository _geofenceRepository;
        private readonly TimeSpan _expiresAfter = TimeSpan.FromSeconds(30);
        private readonly ReaderWriterLockSlim _cacheLock = new ReaderWriterLockSlim();
        private System.Collections.Generic.List<Geofence> _cache;
        /// <summary>
        /// Null until the first load, which makes RefreshCache fill the list on the first lookup.
        /// </summary>
        private DateTime? _created;

        public GeofenceGeocodingProvider(IGeocodingSettingsRepository settingsRepository, IGeofenceRepository geofenceRepository)
        {
            _settingsRepository = settingsRepository;
            _geofenceRepository = geofenceRepository;
        }

        /// <summary>
        /// Returns false and leaves address untouched when geofence addresses are off or no polygon
        /// matches. Trim drops the line break when the description is null or empty, e.g. name A
        /// with no description gives A.
        /// </summary>
        public bool ReverseGeocoding(IPoint position, ref string address)
        {
            var settings = _settingsRepository.Get();
            if (!settings.UseGeofencesForAddresses)
                return false;

            RefreshCache();
            _cacheLock.EnterReadLock();
            try
            {
                var matches = _cache.Where(z => z.Polygon.Intersects(position)).OrderBy(z => z.Area).ToList();
                if (matches.Any())
                {
                    var geofence = matches.First();
                    address = settings.AddGeofenceDescriptionToAddress
                        ? (geofence.Name + Environment.NewLine + geofence.Description).Trim()
                        : geofence.Name;
                    return true;
                }

                return false;
            }
            finally
            {
                _cacheLock.ExitReadLock();
            }
        }

        private void RefreshCache()
        {
            // The upgradeable lock lets only one thread at a time check the age and take the write
            // lock, and that write lock waits for current readers to leave.
            _cacheLock.EnterUpgradeableReadLock();
            try
            {
                if (_created == null || DateTime.Now - _created > _expiresAfter)
                {
                    _cacheLock.EnterWriteLock();
                    try
                    {
                        _cache = _geofenceRepository.GetAll().ToList();
                        _created = DateTime.Now;
                    }
                    finally
                    {
                        _cacheLock.ExitWriteLock();
                    }
                }
            }
            finally
            {
                _cacheLock.ExitUpgradeableReadLock();
            }
        }

        public void Dispose()
        {
            _cacheLock?.Dispose();
        }
    }
}
