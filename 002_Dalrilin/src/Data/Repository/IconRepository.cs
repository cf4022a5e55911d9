/*
 * Serves SVG icons that are embedded as assembly resources, either as raw markup or rendered into
 * bitmaps. Two static maps, one for equipment icons and one for state icons, are filled once per
 * process under a shared lock and keyed by the name part of each resource path. Lookups by id try
 * equipment icons before state icons. Rendered bitmaps go into a static concurrent cache that is
 * keyed by hash code, shared by every instance and never emptied.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Svg;
using Svg.Transforms;

namespace Dalrilin.Data.Repository
{
	public class IconRepository : IIconRepository
	{
		/// <summary>
		/// Cached bitmaps are handed to every caller and are never removed, so they stay owned by
		/// the cache. Disposing one would break later calls that get the same object.
		/// </summary>
		private static readonly ConcurrentDictionary<int, Bitmap> Icons = new ConcurrentDictionary<int, Bitmap>();
		private static readonly object _sync = new object();

		private static Dictionary<string, string> _icons;
		private static Dictionary<string, string> _states;

		/// <summary>
		/// A resource named "Any.Prefix.icons.equipment.truck-2.svg" yields the id "truck-2". Only
		/// lowercase letters, digits and hyphens match, so other resource names are skipped.
		/// </summary>
		private const string EquipmentIconsPath = @"^.*\.icons\.equipment\.(?<name>[a-z-\d]*)\.svg$";
		private const string StateIconsPath = @"^.*\.icons\.state\.(?<name>[a-z-\d]*)\.svg$";

		public string Get(string id)
		{
			GetEquipmentIcons();
			GetStateIcons();

			// When an id exists in both maps, the equipment icon wins. A null id makes TryGetValue
			// throw ArgumentNullException.
			return _icons.TryGetValue(id, out var xml) || _states.TryGetValue(id, out xml) ? xml : null;
		}

		public Bitmap Get(string id, Color color, int size)
		{
			// The anonymous type's hash combines all three values, so the same icon in another
			// colour or size gets its own cache entry.
			var iconId = new { id, color, size }.GetHashCode();

			// Two threads can both miss and render. TryAdd keeps the first bitmap, and the final
			// lookup returns that stored one to both. An unknown id is never cached, so it is
			// looked up again on every call.
			if (!Icons.ContainsKey(iconId))
			{
				var icon = CreateIcon(id, color, size);
				
				if (icon != null)
				{
					Icons.TryAdd(iconId, icon);
				}
			}

			return Icons.TryGetValue(iconId, out var bitmap) ? bitmap : null;
		}

		public Bitmap Get(IconMetadata metadata)
		{
			// The cache key relies entirely on IconMetadata's own GetHashCode, and the flow is
			// otherwise the same as the overload above.
			var hashCode = metadata.GetHashCode();

			if (!Icons.ContainsKey(hashCode))
			{
				var icon = CreateIcon(metadata);
				
				if (icon != null)
				{
					Icons.TryAdd(hashCode, icon);
				}
			}

			return Icons.TryGetValue(hashCode, out var bitmap) ? bitmap : null;
		}

		public IDictionary<string, string> GetEquipmentIcons()
		{
			// Double-checked lock. The dictionary is assigned only after it is filled, so a thread
			// that skips the lock never sees a partly filled map.
			if (_icons == null)
			{
				lock (_sync)
				{
					if (_icons == null)
					{
						var icons = new Dictionary<string, string>();

						var assembly = Assembly.GetExecutingAssembly();
						var names = assembly
							.GetManifestResourceNames()
							.Select(n => Regex.Match(n, EquipmentIconsPath))
							.Where(m => m.Success);

						foreach (var name in names)
						{
							using (var stream = assembly.GetManifestResourceStream(name.Value))
							using (var reader = new StreamReader(stream))
							{
								var id = name.Groups["name"].Value;
								var xml = reader.ReadToEnd();
								// Add throws if two resources produce the same id. The exception
								// leaves _icons null, so the next call tries the load again.
								icons.Add(id, xml);
							}
						}

						_icons = icons;
					}
				}
			}

			return _icons;
		}

		public IDictionary<string, string> GetStateIcons()
		{
			if (_states == null)
			{
				// Both maps share one lock object, so the two loads never run at the same time.
				lock (_sync)
				{
					if (_states == null)
					{
						var states = new Dictionary<string, string>();

						var assembly = Assembly.GetExecutingAssembly();
						var names = assembly
							.GetManifestResourceNames()
							.Select(n => Regex.Match(n, StateIconsPath))
							.Where(m => m.Success);

						foreach (var name in names)
						{
							using (var stream = assembly.GetManifestResourceStream(name.Value))
							using (var reader = new StreamReader(stream))
							{
								var id = name.Groups["name"].Value;
								var xml = reader.ReadToEnd();
								states.Add(id, xml);
							}
						}

						_states = states;
					}
				}
			}

			return _states;
		}

		private Bitmap CreateIcon(string id, Color color, int size)
		{
			// This lookup is what triggers loading both resource maps on first use.
			var xml = Get(id);
			if (xml == null)
			{
				return null;
			}

			var icon = SvgDocument.FromSvg<SvgDocument>(xml);
			// The fill is set on the root element. Under SVG inheritance, child elements with
			// their own fill keep it.
			icon.Fill = new SvgColourServer(color);

			// The icon is drawn into a square bitmap of size by size pixels.
			return icon.Draw(size, size);
		}

		private Bitmap CreateIcon(IconMetadata metadata)
		{
			var xml = Get(metadata.Id);
			if (xml == null)
			{
				return null;
			}

			var icon = SvgDocument.FromSvg<SvgDocument>(xml);

			// Metadata values that are null leave the SVG's own fill, opacity and transforms
			// unchanged.
			if (metadata.Color.HasValue)
			{
				icon.Fill = new SvgColourServer(metadata.Color.Value);
			}

			if (metadata.Opacity.HasValue)
			{
				icon.Opacity = metadata.Opacity.Value;
			}

			if (metadata.Angle.HasValue)
			{
				// Rotation is about the centre of the output size, e.g. Size 32 rotates around
				// (16, 16). This assumes the SVG coordinates match the pixel size. Svg 3 leaves
				// Transforms null when the document has no transform attribute.
				icon.Transforms = icon.Transforms ?? new SvgTransformCollection();
				icon.Transforms.Add(new SvgRotate(metadata.Angle.Value, metadata.Size / 2f, metadata.Size / 2f));
			}

			return icon.Draw(metadata.Size, metadata.Size);
		}
	}
}
