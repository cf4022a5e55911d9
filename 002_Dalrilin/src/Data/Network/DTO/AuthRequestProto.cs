/*
 * Handshake request sent first by Connection.Authentication. Field tags 1 to 4 carry the OS
 * version, product version and credentials.
 */
using ProtoBuf;

namespace Dalrilin.Data.Network.DTO {
    [ProtoContract]
    public class AuthRequestProto : RequestProto{
        [ProtoMember(1)]
        public string OsVersion { get; set; }
        [ProtoMember(2)]
        public string ProductVersion { get; set; }
        [ProtoMember(3)]
        public string UserName { get; set; }
        [ProtoMember(4)]
        public string Password { get; set; }
    }
}
