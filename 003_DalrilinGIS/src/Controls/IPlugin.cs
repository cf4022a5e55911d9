namespace Dalrilin.GIS.Controls
{
    /// <summary>
    /// Marks a map plug-in; MapInfo tells which map types it shows.
    /// </summary>
    public interface IPlugin
    {
    }
}
