/*
 * Successful handshake reply. SessionData holds JSON that Connection turns into a Session.
 */
using ProtoBuf;
using Dalrilin.Domain.Model;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class AuthResponseProto : ResponseProto{
        [ProtoMember(1)]
        public string SessionData { get; set; }
    }
}
