/*
 * Request carrying user properties as one string, under RequestProto tag 103.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class SetUserPropertiesRequestProto : RequestProto {
        [ProtoMember(1)]
        public string Properties { get; set; }
    }
}
