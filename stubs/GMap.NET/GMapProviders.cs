// Replacement for the GMap.NET map provider registry (not served by any registry): providers with fixed ids that give 256-px tiles; built-ins draw a placeholder, URL-format providers fetch {z}/{x}/{y} over HTTP with a local cache.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;

namespace GMap.NET
{
    /// <summary>Tile cache policy of URL-format providers.</summary>
    public enum AccessMode { ServerOnly, ServerAndCache, CacheOnly }
}

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// A tile source. A URL-format provider passes its template to the constructor
    /// (e.g. "https://host/{z}/{x}/{y}.png"); one with no template draws placeholder tiles.
    /// </summary>
    public abstract class GMapProvider
    {
        public const int TileSize = 256;

        protected GMapProvider(Guid id, string name, string urlFormat = null)
        {
            Id = id;
            Name = name;
            UrlFormat = urlFormat;
        }

        public Guid Id { get; }
        public string Name { get; }
        public string UrlFormat { get; }

        /// <summary>Proxy for tile downloads; null: the system default.</summary>
        public static IWebProxy WebProxy { get; set; }
        public static AccessMode Mode { get; set; } = AccessMode.ServerAndCache;
        /// <summary>Downloaded tiles are kept here as {provider id}/{z}/{x}/{y}.png.</summary>
        public static string CacheLocation { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GMap.NET", "TileCache");

        public override string ToString() => Name;

        /// <summary>The tile's URL, or null for a provider that draws its tiles.</summary>
        protected virtual string GetTileUrl(long x, long y, int zoom) =>
            UrlFormat?.Replace("{z}", zoom.ToString()).Replace("{x}", x.ToString()).Replace("{y}", y.ToString());

        /// <summary>
        /// The 256-px tile (x, y, zoom). URL tiles follow Mode: the cache is read unless ServerOnly, the server
        /// asked unless CacheOnly, and a download stored when ServerAndCache. Null when the tile cannot be had
        /// (not cached in CacheOnly mode, or the download or image failed).
        /// </summary>
        public virtual Image GetTileImage(long x, long y, int zoom)
        {
            var url = GetTileUrl(x, y, zoom);
            if (url == null) return DrawPlaceholder(x, y, zoom);
            var file = Path.Combine(CacheLocation, Id.ToString("N"), zoom.ToString(), x.ToString(), y + ".png");
            try
            {
                byte[] data;
                if (Mode != AccessMode.ServerOnly && File.Exists(file))
                    data = File.ReadAllBytes(file);
                else if (Mode == AccessMode.CacheOnly)
                    return null;
                else
                {
                    using (var client = new WebClient())
                    {
                        if (WebProxy != null) client.Proxy = WebProxy;
                        client.Headers[HttpRequestHeader.UserAgent] = "Dalrilin";
                        data = client.DownloadData(url);
                    }
                    if (Mode == AccessMode.ServerAndCache)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        File.WriteAllBytes(file, data);
                    }
                }
                using (var image = Image.FromStream(new MemoryStream(data)))
                    return new Bitmap(image);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A light tile with a border and the provider name and z/x/y in the middle.</summary>
        protected Image DrawPlaceholder(long x, long y, int zoom)
        {
            var bitmap = new Bitmap(TileSize, TileSize, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.FromArgb(242, 239, 233));
                g.DrawRectangle(Pens.Silver, 0, 0, TileSize - 1, TileSize - 1);
                g.DrawString($"{Name}\n{zoom}/{x}/{y}", font, Brushes.Gray, new RectangleF(0, 0, TileSize, TileSize), format);
            }
            return bitmap;
        }
    }

    /// <summary>"No map" (Id Guid.Empty).</summary>
    public class EmptyProvider : GMapProvider
    {
        public EmptyProvider() : base(Guid.Empty, "None") { }
    }

    /// <summary>The registered providers.</summary>
    public static class GMapProviders
    {
        private sealed class BuiltInProvider : GMapProvider
        {
            public BuiltInProvider(string id, string name) : base(new Guid(id), name) { }
        }

        public static readonly GMapProvider OpenStreetMap = new BuiltInProvider("0521335C-92EC-47A8-98A5-6FD333DDA9C0", "OpenStreetMap");
        public static readonly GMapProvider YandexMap = new BuiltInProvider("A06A086E-2B51-4572-8E50-31EED978E904", "YandexMap");
        public static readonly GMapProvider YandexHybridMap = new BuiltInProvider("AF7FD903-EF04-4D70-9BD8-E8BC9680E6BF", "YandexHybridMap");

        public static List<GMapProvider> List { get; } = new List<GMapProvider> { new EmptyProvider(), OpenStreetMap, YandexMap, YandexHybridMap };

        /// <summary>The provider with this id, or null.</summary>
        public static GMapProvider TryGetProvider(Guid id) => List.FirstOrDefault(p => p.Id == id);

        /// <summary>Registers the provider, replacing one with the same id.</summary>
        public static void AddProvider(GMapProvider provider)
        {
            List.RemoveAll(p => p.Id == provider.Id);
            List.Add(provider);
        }

        public static void RemoveProvider(GMapProvider provider) => List.Remove(provider);
    }
}
