/*
 * Coordinates nested in EquipmentDataProto at field 6. All three are sent as doubles.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class PositionProto {
        [ProtoMember(1)]
        public double Longitude { get; set; }
        [ProtoMember(2)]
        public double Latitude { get; set; }
        [ProtoMember(3)]
        public double Altitude { get; set; }
    }
}
