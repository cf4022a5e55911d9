/*
 * JSON shape of an account: an integer id and a name.
 */
using Newtonsoft.Json;

namespace Dalrilin.Domain.Model
{
    public class Account
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
