/*
 * JSON shape for two integer access values and an array of report GUIDs; Reports starts null until
 * set.
 */
using System;
using Newtonsoft.Json;

namespace Dalrilin.Domain.Model
{
    public class ACL
    {
        [JsonProperty("account_acl")]
        public int AccountACL { get; set; }

        [JsonProperty("equipment_acl")]
        public int EquipmentACL { get; set; }

        [JsonProperty("reports")]
        public Guid[] Reports { get; set; }
    }
}
