/*
 * Per-trailer entry in LiveDataResponseProto, shaped like DriverDataProto. Null links are omitted
 * on the wire.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class TrailerDataProto {
        [ProtoMember(1)]
        public long TrailerId { get; set; }
        [ProtoMember(2)]
        public long? EquipmentId { get; set; }

        [ProtoMember(3)]
        public long? LastEquipmentId { get; set; }

        [ProtoMember(4)]
        public int? LinkedTime { get; set; }
    }
}
