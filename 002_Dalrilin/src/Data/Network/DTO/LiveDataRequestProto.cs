/*
 * Empty request sent by the update timer. Its ProtoInclude tag alone identifies it.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class LiveDataRequestProto : RequestProto {
    }
}
