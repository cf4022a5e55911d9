/*
 * Map interaction tools; IMapForm holds one of them as its active tool.
 */
namespace Dalrilin.GIS.Tools
{
    public enum MapTools
    {
        Pan,
        Zoom,
        Distance,
        Area,
        Routing,
        Circle,
        Polygon,
        Polyline,
        Select
    }
}
