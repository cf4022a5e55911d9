using System.IO;

namespace Dalrilin.GIS.Properties
{
    /// <summary>
    /// The assembly's resources: each member reads the embedded file of its name from the Resources folder.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] CursorZoomDrag => Read("CursorZoomDrag.cur");

        internal static byte[] CursorZoomOut => Read("CursorZoomOut.cur");

        internal static byte[] CursorDrag => Read("CursorDrag.cur");

        private static byte[] Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Dalrilin.GIS.Resources." + name))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
