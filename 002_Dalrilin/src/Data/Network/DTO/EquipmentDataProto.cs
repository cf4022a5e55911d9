/*
 * Per-equipment entry in LiveDataResponseProto, with timestamps, a nested PositionProto, motion
 * values, satellite count and counters. Nullable times are omitted on the wire when null, and
 * Position can be null when it is not sent. Mileage and EngineHours match the fields that
 * SetCountersRequestProto sends.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class EquipmentDataProto {
        [ProtoMember(1)]
        public long EquipmentId { get; set; }
        [ProtoMember(2)]
        public int? AccessTime { get; set; }
        [ProtoMember(3)]        
        public int? RecordTime { get; set; }
        [ProtoMember(4)]        
        public int? LastPositionTime { get; set; }
        [ProtoMember(5)]        
        public int? PositionTime { get; set; }
        [ProtoMember(6)]
        public PositionProto Position { get; set; }

        [ProtoMember(7)]
        public float Speed { get; set; }

        [ProtoMember(8)]
        public short Course { get; set; }

        [ProtoMember(9)]
        public byte SatCount { get; set; }
        [ProtoMember(10)]
        public double Mileage { get; set; }
        [ProtoMember(11)]
        public double EngineHours { get; set; }
    }
}
