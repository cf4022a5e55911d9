/*
 * Session data as JSON: only members marked JsonProperty are serialized, and the account, ACL and
 * user start as empty objects rather than null.
 */
using Newtonsoft.Json;
using System;

namespace Dalrilin.Domain.Model
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Session
    {
        [JsonProperty("sid")]
        public Guid? SessionId { get; set; }

        [JsonProperty("account")]
        public Account Account { get; set; } = new Account();

        [JsonProperty("acl")]
        public ACL ACL { get; set; } = new ACL();

        [JsonProperty("user")]
        public User User { get; set; } = new User();
    }
}
