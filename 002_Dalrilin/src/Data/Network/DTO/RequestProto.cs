/*
 * Base of every client request. The ProtoInclude tags 100 to 103 mark which subtype follows in the
 * payload.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    [ProtoInclude(100, typeof(AuthRequestProto))]
    [ProtoInclude(101, typeof(LiveDataRequestProto))]
    [ProtoInclude(102, typeof(SetCountersRequestProto))]
    [ProtoInclude(103, typeof(SetUserPropertiesRequestProto))]
    public class RequestProto {
    }
}
