/*
 * Failure reply, which Connection.Authentication turns into a ServerException carrying StatusCode.
 */
using ProtoBuf;
using Dalrilin.Exceptions;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class ErrorResponseProto : ResponseProto {
        [ProtoMember(1)]
        public StatusCode StatusCode { get; set; }
    }
}
