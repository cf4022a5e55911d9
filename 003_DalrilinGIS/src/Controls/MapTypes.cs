/*
 * Lists map source kinds; each member carries a Description attribute holding its display text.
 */
using System.ComponentModel;

namespace Dalrilin.GIS.Controls
{
    public enum MapTypes
    {
        [Description("Интернет-карты (Google, Yandex, OSM, Yahoo)")]
        Internet,
        [Description("Открытые карты")]
        Open,
        [Description("Google")]
        Google,
        [Description("OpenStreetMap")]
        OSM,
    }
}
