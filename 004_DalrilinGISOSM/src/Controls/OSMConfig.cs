/*
 * Holds the application-wide OpenStreetMap map settings as a lazily loaded singleton, stored in an
 * XML file under the user's local application data folder. Load reads that file, reconciles its
 * provider list with the providers GMap.NET currently knows, and registers user-defined URL-format
 * providers; if the file is missing or reading fails, it builds a default list instead. Editors
 * wrap changes in BeginEdit and then EndEdit or CancelEdit. EndEdit syncs custom providers into
 * GMapProviders and raises ConfigChanged, while Save writes the file and raises ConfigSaved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using GMap.NET.MapProviders;
using NLog;
using Dalrilin.GIS.Controls;

namespace Dalrilin.GIS.OSM.Controls
{
	public class OSMConfig : IMapSettings, IEditableObject
	{
		private OSMConfig()
		{
		}

		private static readonly string _configDirectory = Path.Combine(Environment.GetFolderPath(
			Environment.SpecialFolder.LocalApplicationData), Application.CompanyName, Application.ProductName);

		private static readonly string _configPath = Path.Combine(_configDirectory, "OSM.xml");

		public event EventHandler ConfigChanged;

		private void OnConfigChanged(EventArgs e)
		{
			var h = ConfigChanged;
			if (h != null) h(this, e);
		}

		public event EventHandler ConfigSaved;

		private void OnConfigSaved(EventArgs e)
		{
			var h = ConfigSaved;
			if (h != null) h(this, e);
		}
		/// <summary>
		/// Mode and the settings list are grouped so that BeginEdit can copy both in one assignment
		/// and CancelEdit can restore them together; ActiveMapType lies outside it and is not
		/// rolled back.
		/// </summary>
		private struct ConfigData
		{
			public GMap.NET.AccessMode Mode;
			public List<MapTypeSettings> MapTypeSettings;
		}
		ConfigData _currentData = new ConfigData { Mode = GMap.NET.AccessMode.ServerAndCache, MapTypeSettings = new List<MapTypeSettings>() };

		private ConfigData _backupData;

		private bool _editMode;

		private static volatile OSMConfig _instance;
		private static object _sync = new object();
		private static Logger _logger = LogManager.GetLogger("OSM");


		/// <summary>
		/// Double-checked locking: the volatile field and the second null test inside the lock make
		/// Load run once even if several threads ask for the instance at the same time.
		/// </summary>
		public static OSMConfig Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (_sync)
					{
						if (_instance == null)
						{
							_instance = Load();
						}
					}
				}
				return _instance;
			}
		}

		public GMap.NET.AccessMode Mode
		{
			get
			{
				return _currentData.Mode;
			}
			set
			{
				_currentData.Mode = value;
			}
		}

		public List<MapTypeSettings> MapTypeSettings
		{
			get
			{
				return _currentData.MapTypeSettings;
			}
			set
			{
				_currentData.MapTypeSettings = value;
			}
		}

		public Guid ActiveMapType { get; set; } = GMapProviders.OpenStreetMap.Id;

		private static OSMConfig Load()
		{
			var config = new OSMConfig();

			try
			{
				if (File.Exists(_configPath))
				{
					using (var fs = new FileStream(_configPath, FileMode.Open))
					{
						var serializer = new XmlSerializer(typeof(OSMConfig));
						config = (OSMConfig) serializer.Deserialize(fs);
					}

					//Поиск устаревших провайдеров
					var staleProviders = config.MapTypeSettings
						.Where(s => string.IsNullOrWhiteSpace(s.UrlFormat))
						.Select(s => s.Id)
						.Except(GMapProviders.List.Where(
							p => p.Id != Guid.Empty)
						.Select(p => p.Id)).ToList();

					// The query above collects built-in entries (no UrlFormat) whose Id is no
					// longer in GMapProviders.List. This one takes the reverse: registered
					// providers with a real Id and no built-in entry, which are then added with
					// Use set to true. Custom entries are left out of both comparisons.
					var newProviders = GMapProviders.List
						.Where(p => p.Id != Guid.Empty)
						.Select(p => p.Id)
						.Except(config.MapTypeSettings.Where(s => string.IsNullOrWhiteSpace(s.UrlFormat)).Select(s => s.Id))
						.ToList();

					foreach (var id in staleProviders)
					{
						var setting = config.MapTypeSettings.First(s => s.Id == id);
						config.MapTypeSettings.Remove(setting);
					}

					foreach (var id in newProviders)
					{
						var newProvider = GMapProviders.List.First(p => p.Id == id);

						config.MapTypeSettings.Add(new MapTypeSettings
						{
							Id = newProvider.Id,
							Name = newProvider.ToString(),
							Use = true
						});
					}

					// A saved active map whose provider is no longer registered falls back to
					// OpenStreetMap.
					if(GMapProviders.TryGetProvider(config.ActiveMapType) == null)
					{
						config.ActiveMapType = GMapProviders.OpenStreetMap.Id;
					}

					// Entries with a UrlFormat are user-defined; registering them here lets map
					// controls resolve them by Id like built-in providers.
					var customProviders = config.MapTypeSettings.Where(s => !string.IsNullOrWhiteSpace(s.UrlFormat)).ToList();

					foreach (var customProvider in customProviders)
					{
						GMapProviders.AddProvider(new CustomMapProvider(customProvider.Id, customProvider.Name, customProvider.UrlFormat));
					}
				}
				else
				{
					CreateDefaultSettings(config);
				}
			}
			catch (Exception e)
			{
				// Any read or parse failure is logged, and the defaults are added to config
				// instead of the exception propagating.
				_logger.Error(e, "Ошибка при загрузке настроек OSM");
				CreateDefaultSettings(config);
			}

			return config;
		}

		/// <summary>
		/// Adds one entry per non-empty provider; only OpenStreetMap, Yandex map and Yandex hybrid
		/// start enabled.
		/// </summary>
		private static void CreateDefaultSettings(OSMConfig config)
		{
			var providers = GMapProviders.List
				.Where(p => !(p is EmptyProvider))
				.ToList();

			foreach (var provider in providers)
			{
				config.MapTypeSettings
					.Add(new MapTypeSettings
					{
						Id = provider.Id,
						Name = provider.ToString(),
						Use = provider.Id == GMapProviders.OpenStreetMap.Id || provider.Id == GMapProviders.YandexMap.Id || provider.Id == GMapProviders.YandexHybridMap.Id
					});
			}
		}

		public void Save()
		{
			try
			{
				if (!Directory.Exists(_configDirectory))
				{
					Directory.CreateDirectory(_configDirectory);
				}

				// FileMode.Create truncates an existing file, so a shorter document leaves no old
				// tail. On failure the error is logged and ConfigSaved is not raised.
				using (var fs = new FileStream(_configPath, FileMode.Create))
				{
					var serializer = new XmlSerializer(typeof(OSMConfig));
					serializer.Serialize(fs, this);
				}
				OnConfigSaved(EventArgs.Empty);
			}
			catch (Exception e)
			{
				_logger.Error(e, "Ошибка при сохранении настроек OSM");
			}
		}

		public void BeginEdit()
		{
			// Repeated calls while already editing keep the first snapshot.
			if (!_editMode)
			{
				_editMode = true;

				_backupData = _currentData;
				// Assigning the struct copies Mode but shares the list reference, so the list is
				// duplicated. Because MapTypeSettings is a struct, ToList yields element copies
				// that edits to the live list cannot reach.
				_backupData.MapTypeSettings = _currentData.MapTypeSettings?.ToList();
			}
		}

		public void CancelEdit()
		{
			if (_editMode)
			{
				_editMode = false;

				_currentData = _backupData;
			}
		}

		public void EndEdit()
		{
			_editMode = false;

			// Registers each custom entry whose Id GMapProviders does not yet know; existing
			// registrations are left as they are.
			var customProviders = MapTypeSettings.Where(s => !string.IsNullOrWhiteSpace(s.UrlFormat)).ToList();

			foreach (var customProvider in customProviders)
			{
				if (GMapProviders.TryGetProvider(customProvider.Id) == null)
				{
					GMapProviders.AddProvider(new CustomMapProvider(customProvider.Id, customProvider.Name, customProvider.UrlFormat));
				}
			}

			// The registry is copied with ToList before filtering, so RemoveProvider below changes
			// GMapProviders.List without disturbing this enumeration. A custom provider is dropped
			// when no custom entry has its Id.
			var toDelete = GMapProviders.List.OfType<CustomMapProvider>().ToList()
				.Where(p => MapTypeSettings.Where(s => !string.IsNullOrWhiteSpace(s.UrlFormat)).All(s => s.Id != p.Id));

			foreach (var provider in toDelete)
			{
				GMapProviders.RemoveProvider(provider);
			}

			OnConfigChanged(EventArgs.Empty);
		}
	}

	/// <summary>
	/// One provider entry: Use marks it enabled, and a non-blank UrlFormat marks it user-defined
	/// rather than built into GMap.NET.
	/// </summary>
	public struct MapTypeSettings
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public bool Use { get; set; }

		public string UrlFormat { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
