/*
 * Keeps a cache keyed by equipment id. Each LiveDataResponseProto message from the event
 * aggregator refreshes it and then publishes EquipmentDataUpdated, and GetById reads it. Both
 * paths lock _sync, so the handler and readers on other threads never see the dictionary
 * mid-change.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.EventBus;
using Dalrilin.EventBus.Events;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Keeps the latest live data for each vehicle, taken from live-data messages, and answers
    /// lookups by equipment id.
    /// </summary>
    public class EquipmentDataRepository : IEquipmentDataRepository
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IMapper _mapper;
        private readonly Dictionary<long, EquipmentData> _liveData = new Dictionary<long, EquipmentData>();
        private readonly object _sync = new object();

        public EquipmentDataRepository(IEventAggregator eventAggregator, IMapper mapper)
        {
            _eventAggregator = eventAggregator;
            _mapper = mapper;
            _eventAggregator.Subscribe<LiveDataResponseProto>(RefreshData);
        }

        private void RefreshData(LiveDataResponseProto liveDataProto)
        {
            lock (_sync)
            {
                if (liveDataProto.EquipmentData != null)
                {
                    foreach (var liveData in liveDataProto.EquipmentData)
                    {
                        // A repeated id within one message keeps the last mapped entry.
                        _liveData[liveData.EquipmentId] = _mapper.Map<EquipmentData>(liveData);
                    }

                    // Vehicles that are absent from the message are removed.
                    foreach (var localKey in _liveData.Keys.ToList())
                    {
                        // Trace: the cache holds 1 and 2 and the message lists 2 and 3; 2 is
                        // overwritten, 3 is added and 1 is removed. An empty list clears the
                        // cache; a null list leaves it untouched.
                        if (liveDataProto.EquipmentData.All(t => t.EquipmentId != localKey))
                        {
                            _liveData.Remove(localKey);
                        }
                    }
                }
            }

            // Published after the lock is released, and also when the message carried no list.
            _eventAggregator.Publish(new EquipmentDataUpdated());
        }

        public EquipmentData GetById(long id)
        {
            lock (_sync)
            {
                // Null when the id is not cached.
                return _liveData.TryGetValue(id, out var data) ? data : null;
            }
        }
    }
}
