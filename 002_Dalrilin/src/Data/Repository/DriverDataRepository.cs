/*
 * Keeps an in-memory table of driver live data keyed by driver id, rebuilt from each
 * LiveDataResponseProto received through the event aggregator and mapped to DriverData with
 * AutoMapper. Updates and lookups share one lock, and each received message is followed by a
 * DriverDataUpdated publication.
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
    public class DriverDataRepository : IDriverDataRepository
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IMapper _mapper;
        private readonly Dictionary<long, DriverData> _liveData = new Dictionary<long, DriverData>();
        private readonly object _sync = new object();

        public DriverDataRepository(IEventAggregator eventAggregator, IMapper mapper)
        {
            _eventAggregator = eventAggregator;
            _mapper = mapper;
            // Updates start arriving as soon as the repository is constructed.
            _eventAggregator.Subscribe<LiveDataResponseProto>(RefreshData);
        }

        private void RefreshData(LiveDataResponseProto liveDataProto)
        {
            lock (_sync)
            {
                if (liveDataProto.DriverData != null)
                {
                    // When the incoming ids, sorted, equal the stored keys, entries are only
                    // overwritten and nothing is added or removed.
                    if (liveDataProto.DriverData.Select(t => t.DriverId).OrderBy(t => t).SequenceEqual(_liveData.Keys.OrderBy(k => k)))
                    {
                        foreach (var liveData in liveDataProto.DriverData)
                        {
                            _liveData[liveData.DriverId] = _mapper.Map<DriverData>(liveData);
                        }
                    }
                    else
                    {
                        // Otherwise upsert each incoming driver, then drop stale ones: stored
                        // {1,2,3} and incoming {2,4} give {1,2,3,4}, and as 4 entries differ from
                        // 2, drivers 1 and 3 are removed.
                        foreach (var liveData in liveDataProto.DriverData)
                        {
                            if (_liveData.ContainsKey(liveData.DriverId))
                            {
                                _liveData[liveData.DriverId] = _mapper.Map<DriverData>(liveData);
                                continue;
                            }

                            _liveData.Add(liveData.DriverId, _mapper.Map<DriverData>(liveData));
                        }

                        if (_liveData.Count != liveDataProto.DriverData.Count)
                        {
                            // Keys are copied first because removing entries while enumerating the
                            // dictionary's own key collection would throw.
                            var localKeys = _liveData.Keys.ToList();
                            foreach (var localKey in localKeys)
                            {
                                if (liveDataProto.DriverData.All(t => t.DriverId != localKey))
                                {
                                    _liveData.Remove(localKey);
                                }
                            }
                        }
                    }
                }
            }

            // Published outside the lock, even when the message carried no driver data.
            _eventAggregator.Publish(new DriverDataUpdated());
        }

        public long? GetAssignedDriverId(long equipmentId)
        {
            lock (_sync)
            {
                // With several matches, the first in dictionary enumeration order wins; null when
                // none match.
                var data = _liveData.Values.FirstOrDefault(item => item.EquipmentId == equipmentId);

                return data?.DriverId;
            }
        }
    }
}
