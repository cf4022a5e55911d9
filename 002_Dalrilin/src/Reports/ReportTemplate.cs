/*
 * Holds a saved report setup. Because serialization is opt-in, only Name, Comment and Parameters
 * are written to JSON; FileName is not.
 */
using Newtonsoft.Json;

namespace Dalrilin.Reports
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ReportTemplate
    {
        public string FileName { get; set; }
		[JsonProperty]
		public string Name { get; set; }
		[JsonProperty]
		public string Comment { get; set; }
        [JsonProperty]
        public ParametersBase Parameters { get; set; }
    }
}
