/*
 * Protobuf message for a digital input event, carried under ResponseProto tag 204, with a boolean
 * state for each input number.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class DigitalEventProto : ResponseProto, IEventDataProto {
        [ProtoMember(1)]
        public int Time { get; set; }
        [ProtoMember(2)]
        public long EquipmentId { get; set; }
        [ProtoMember(3)]
        public byte Number { get; set; }
        [ProtoMember(4)]
        public bool Value { get; set; }
    }
}
