/*
 * Holds, for one trailer id, the current and last equipment ids and a link time, each nullable.
 */
using System;
namespace Dalrilin.Domain.Model
{
    public class TrailerData
    {
        public long TrailerId { get; set; }
        public long? EquipmentId { get; set; }
        public long? LastEquipmentId { get; set; }
        public DateTime? LinkedTime { get; set; }
    }
}
