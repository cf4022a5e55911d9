/*
 * Request to set an equipment's mileage and engine hours, sent under RequestProto tag 102.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class SetCountersRequestProto : RequestProto {
        [ProtoMember(1)]
        public long EquipmentId { get; set; }
        [ProtoMember(2)]
        public double Mileage { get; set; }
        [ProtoMember(3)]
        public double EngineHours { get; set; }
    }
}
