/*
 * Checks that equipment UIDs, equipment and driver phones, and driver and trailer codes are not
 * already in use, answering from three lists loaded from the repositories. Each list is reloaded
 * when older than 30 seconds or after a repository's Changed event clears its timestamp, so every
 * check calls its Refresh method before reading the list. Blank values always count as unique, and
 * comparisons are exact string equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Service
{
    public class UniquenessCheckService : IUniquenessCheckService
    {
        private readonly IEquipmentRepository _equipmentRepository;

        private readonly IDriverRepository _driverRepository;

        private readonly ITrailerRepository _trailerRepository;

        /// <summary>
        /// Each cache holds only non-empty values; a null timestamp forces a reload on next use.
        /// </summary>
        private List<(long id, string value)> _uidCache;
        private DateTime? _uidCreated;
        private readonly TimeSpan _uidExpiresAfter = TimeSpan.FromSeconds(30);
        private List<(long id, ItemType type, string value)> _phoneCache;
        private DateTime? _phoneCreated;
        private readonly TimeSpan _phoneExpiresAfter = TimeSpan.FromSeconds(30);
        private List<(long id, ItemType type, string value)> _codeCache;
        private DateTime? _codeCreated;
        private readonly TimeSpan _codeExpiresAfter = TimeSpan.FromSeconds(30);

        public UniquenessCheckService(
            IEquipmentRepository equipmentRepository,
            IDriverRepository driverRepository,
            ITrailerRepository trailerRepository)
        {
            _equipmentRepository = equipmentRepository;
            // Equipment supplies UIDs and phones, so its changes invalidate those two caches;
            // drivers affect phones and codes, trailers only codes.
            _equipmentRepository.Changed += (sender, args) =>
            {
                _uidCreated = null;
                _phoneCreated = null;
            };

            _driverRepository = driverRepository;
            _driverRepository.Changed += (sender, args) =>
            {
                _phoneCreated = null;
                _codeCreated = null;
            };

            _trailerRepository = trailerRepository;
            _trailerRepository.Changed += (sender, args) =>
            {
                _codeCreated = null;
            };
        }

        public bool IsUniqueUID(string uid, long? itemId = null)
        {
            // Null, empty or whitespace input returns true without loading the cache.
            if (string.IsNullOrWhiteSpace(uid))
            {
                return true;
            }

            RefreshUIDCache();
            if (!itemId.HasValue)
            {
                // Without an item id, any existing occurrence makes the UID a duplicate.
                return _uidCache.All(item => item.value != uid);
            }

            // With an item id, the item's own UID is ignored, so re-saving equipment 7 with its
            // current UID passes.
            return !_uidCache.Any(item => item.id != itemId && item.value == uid);
        }

        public bool IsUniquePhone(string phone, ItemType itemType, long? itemId = null)
        {
            if (string.IsNullOrWhiteSpace(phone))
            {
                return true;
            }

            RefreshPhoneCache();
            if (!itemId.HasValue)
            {
                return _phoneCache.All(item => item.value != phone);
            }

            // Phones are shared by equipment and drivers, so a match counts as the item itself
            // only when both id and type agree; e.g. driver 5 holding the phone passes
            // IsUniquePhone(phone, Driver, 5) but fails the same call with Equipment.
            return !_phoneCache.Any(item =>
                (item.type == itemType && item.id != itemId && item.value == phone) ||
                (item.type != itemType && item.value == phone));
        }

        public bool IsUniqueCode(string code, ItemType itemType, long? itemId = null)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return true;
            }

            RefreshCodeCache();
            if (!itemId.HasValue)
            {
                return _codeCache.All(item => item.value != code);
            }

            // Same rule as phones, applied across drivers and trailers.
            return !_codeCache.Any(item =>
                (item.type == itemType && item.id != itemId && item.value == code) ||
                (item.type != itemType && item.value == code));
        }

        private void RefreshUIDCache()
        {
            // Reloads when never loaded, invalidated, or older than 30 seconds; otherwise the
            // existing list is reused.
            if (_uidCreated == null || (DateTime.Now - _uidCreated) > _uidExpiresAfter)
            {
                _uidCache = _equipmentRepository
                    .GetAll()
                    .Where(equipment => !string.IsNullOrEmpty(equipment.UID))
                    .Select(equipment => (equipment.Id, equipment.UID))
                    .ToList();

                _uidCreated = DateTime.Now;
            };
        }

        private void RefreshPhoneCache()
        {
            if (_phoneCreated == null || (DateTime.Now - _phoneCreated) > _phoneExpiresAfter)
            {
                _phoneCache = _equipmentRepository
                    .GetAll()
                    .Where(equipment => !string.IsNullOrEmpty(equipment.Phone))
                    .Select(equipment => (equipment.Id, ItemType.Equipment, equipment.Phone))
                    .ToList();
                // Driver phones are appended after equipment phones so one list covers both types.
                _phoneCache.AddRange(_driverRepository
                    .GetAll()
                    .Where(driver => !string.IsNullOrEmpty(driver.Phone))
                    .Select(driver => (driver.Id, ItemType.Driver, driver.Phone)));

                _phoneCreated = DateTime.Now;
            };
        }

        private void RefreshCodeCache()
        {
            if (_codeCreated == null || (DateTime.Now - _codeCreated) > _codeExpiresAfter)
            {
                _codeCache = _driverRepository
                    .GetAll()
                    .Where(driver => !string.IsNullOrEmpty(driver.Code))
                    .Select(driver => (driver.Id, ItemType.Driver, driver.Code))
                    .ToList();
                // Trailer codes are appended after driver codes in the same list.
                _codeCache.AddRange(_trailerRepository
                    .GetAll()
                    .Where(trailer => !string.IsNullOrEmpty(trailer.Code))
                    .Select(trailer => (trailer.Id, ItemType.Trailer, trailer.Code)));

                _codeCreated = DateTime.Now;
            }
        }
    }
}
