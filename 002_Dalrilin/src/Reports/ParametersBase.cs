using Newtonsoft.Json;

namespace Dalrilin.Reports
{
  /// <summary>
  /// Base of every report's parameters. OptIn means only members marked JsonProperty are serialized.
  /// </summary>
  [JsonObjectAttribute(MemberSerialization.OptIn)]
  public abstract class ParametersBase
  {
  }
}
