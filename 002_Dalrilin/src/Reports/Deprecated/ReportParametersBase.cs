/*
 * Abstract base for report parameter classes that opts them into JSON serialization.
 */
using Newtonsoft.Json;

namespace Dalrilin.Reports.Deprecated
{
  [JsonObjectAttribute(MemberSerialization.OptIn)]
  public abstract class ReportParametersBase : ParametersBase
  {
    protected ReportParametersBase()
    {
    }
  }
}
