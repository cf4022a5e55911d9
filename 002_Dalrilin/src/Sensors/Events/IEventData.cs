/*
 * Minimal contract for event records: a timestamp plus an equipment identifier.
 */
using System;

namespace Dalrilin.Sensors.Events
{
    public interface IEventData
    {
        DateTime Time { get; set; }
        long EquipmentId { get; set; }
    }
}
