using Newtonsoft.Json;

namespace Dalrilin.Notifications.Options
{
    /// <summary>
    /// Настройки события; без параметров - для триггеров, у которых их нет
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class OptionsBase
    {
    }
}
