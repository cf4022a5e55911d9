/*
 * Per-driver entry in LiveDataResponseProto. Nullable fields are left off the wire when null and
 * read back as null.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class DriverDataProto {
        [ProtoMember(1)]
        public long DriverId { get; set; }
        [ProtoMember(2)]
        public long? EquipmentId { get; set; }

        [ProtoMember(3)]
        public long? LastEquipmentId { get; set; }

        [ProtoMember(4)]
        public int? LinkedTime { get; set; }
    }
}
