using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using GMap.NET.MapProviders;
using Newtonsoft.Json;
using IPoint = NetTopologySuite.Geometries.Point;
using ILineString = NetTopologySuite.Geometries.LineString;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.OSM.Geocoding;
using Dalrilin.GIS.Tools;

namespace Dalrilin.GIS.OSM.Controls
{
	/// <summary>
	/// Internet map in spherical Web Mercator, built from the 256-px tiles of the active provider.
	/// The view is its centre in world units (0..1 across the Mercator square, y down) and the
	/// world's width in pixels, which may lie between tile levels: the tiles of the nearest level
	/// are scaled to it. MapScale is the ground width of the view in metres at the centre's
	/// latitude. Paints tiles, then each enabled layer, then the tool; GetBitmap draws tiles and
	/// layers also when the control is not shown.
	/// </summary>
	public class OSMMapControl : UserControl, IMapControl, IToolStripSupport
	{
		private const double EarthRadius = 6378137;
		private const int MaxTileZoom = 19;
		private const int MaxCachedTiles = 1024;
		private const int WM_MOUSEHWHEEL = 0x020E;
		private const string SearchUrl = "https://nominatim.geo.example/search?";

		private static readonly MapControlInfo _mapInfo = new MapControlInfo
		{
			Id = new Guid("6B2E6F0A-3C55-4F7B-9F1D-2A8C4E5D7B10"),
			Name = "Интернет-карты",
			Description = "Тайловые карты OpenStreetMap, Яндекс и пользовательские источники",
			MapTypes = new[] { MapTypes.Internet, MapTypes.Open, MapTypes.Google, MapTypes.OSM }
		};

		private static readonly Dictionary<string, Image> _tiles = new Dictionary<string, Image>();

		private double _centerX = 0.5;
		private double _centerY = 0.5;
		private double _worldSize = GMapProvider.TileSize;
		private int _minScale = 10;
		private int _maxScale = 20000000;
		private int _lastScale;
		private MapToolBase _tool;
		private List<ToolStripItem> _items;
		private SettingsControl _settingsControl;
		private bool _refreshing;
		private Envelope _loadedEnvelope;

		public OSMMapControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = Color.White;
			SetNewArea(new IPoint(37.6173, 55.7558), 20000);
		}

		public event EventHandler<MouseLocationChangedEventArgs> MouseLocationChanged;
		public event EventHandler<ScaleChangedEventArgs> MapScaleChanged;

		public List<ILayerBase> Layers { get; } = new List<ILayerBase>();

		public int MaxScale
		{
			get { return _maxScale; }
			set
			{
				_maxScale = value;
				SetView(_centerX, _centerY, _worldSize);
			}
		}

		public int MinScale
		{
			get { return _minScale; }
			set
			{
				_minScale = value;
				SetView(_centerX, _centerY, _worldSize);
			}
		}

		public Envelope Envelope
		{
			get
			{
				var topLeft = ScreenToGeo(new Point(0, 0));
				var bottomRight = ScreenToGeo(new Point(Width, Height));
				return new Envelope(topLeft.X, bottomRight.X, bottomRight.Y, topLeft.Y);
			}
		}

		public double MetrePerDot => 2 * Math.PI * EarthRadius * Math.Cos(Latitude(_centerY)) / _worldSize;

		public int MapScale
		{
			get { return (int) Math.Round(MetrePerDot * ViewWidth); }
			set { SetView(_centerX, _centerY, WorldSize(value, _centerY)); }
		}

		public MapToolBase Tool
		{
			get { return _tool; }
			set
			{
				if (_tool == value) return;
				// The old tool drops what it was doing, as when a form closes.
				_tool?.Exit();
				_tool = value;
				if (_tool == null) return;
				_tool.SetMap(this);
				Cursor = _tool.CursorDefault;
				Invalidate();
			}
		}

		public Control Control => this;

		public MapControlInfo MapInfo => _mapInfo;

		public IMapSettings Settings => OSMConfig.Instance;

		public SettingsControl SettingsControl => _settingsControl ?? (_settingsControl = new OSMSettingsControl { Config = OSMConfig.Instance });

		/// <summary>
		/// Used for the tiles and the address search.
		/// </summary>
		public IWebProxy Proxy
		{
			get { return GMapProvider.WebProxy; }
			set { GMapProvider.WebProxy = value; }
		}

		/// <summary>
		/// The provider choice and the address search, created once.
		/// </summary>
		public List<ToolStripItem> Items => _items ?? (_items = CreateItems());

		private int ViewWidth => Math.Max(Width, 1);

		private int ViewHeight => Math.Max(Height, 1);

		#region Преобразование координат

		private static double WorldX(double longitude) => (longitude + 180) / 360;

		private static double WorldY(double latitude)
		{
			var sin = Math.Sin(latitude * Math.PI / 180);
			return 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
		}

		/// <summary>
		/// Latitude in radians of the world y.
		/// </summary>
		private static double Latitude(double worldY) => Math.Atan(Math.Sinh(Math.PI * (1 - 2 * worldY)));

		/// <summary>
		/// World width in pixels that makes the view scale metres wide at the latitude of worldY.
		/// </summary>
		private double WorldSize(double scale, double worldY) => 2 * Math.PI * EarthRadius * Math.Cos(Latitude(worldY)) * ViewWidth / scale;

		public Point GeoToScreen(IPoint point) => GeoToScreen(point.X, point.Y);

		public Point[] GeoToScreen(ILineString lineString) => lineString.Coordinates.Select(c => GeoToScreen(c.X, c.Y)).ToArray();

		private Point GeoToScreen(double longitude, double latitude)
		{
			return new Point((int) Math.Round((WorldX(longitude) - _centerX) * _worldSize + Width / 2.0),
				(int) Math.Round((WorldY(latitude) - _centerY) * _worldSize + Height / 2.0));
		}

		public IPoint ScreenToGeo(Point point)
		{
			var x = _centerX + (point.X - Width / 2.0) / _worldSize;
			var y = _centerY + (point.Y - Height / 2.0) / _worldSize;
			return new IPoint(x * 360 - 180, Latitude(y) * 180 / Math.PI) { SRID = 4326 };
		}

		#endregion

		#region Вид карты

		/// <summary>
		/// Keeps the centre inside the Mercator square and the scale within MinScale..MaxScale,
		/// then repaints and raises MapScaleChanged when the scale changed.
		/// </summary>
		private void SetView(double centerX, double centerY, double worldSize)
		{
			_centerX = centerX;
			_centerY = Math.Min(Math.Max(centerY, 0), 1);
			_worldSize = Math.Min(Math.Max(worldSize, WorldSize(_maxScale, _centerY)), WorldSize(_minScale, _centerY));
			Invalidate();

			var scale = MapScale;
			if (scale != _lastScale)
			{
				_lastScale = scale;
				MapScaleChanged?.Invoke(this, new ScaleChangedEventArgs(scale));
			}
		}

		/// <summary>
		/// Scales the world by factor while the world point under anchor stays there.
		/// </summary>
		private void Zoom(double factor, Point anchor)
		{
			var dx = anchor.X - Width / 2.0;
			var dy = anchor.Y - Height / 2.0;
			var x = _centerX + dx / _worldSize;
			var y = _centerY + dy / _worldSize;
			var worldSize = Math.Min(Math.Max(_worldSize * factor, WorldSize(_maxScale, _centerY)), WorldSize(_minScale, _centerY));
			SetView(x - dx / worldSize, y - dy / worldSize, worldSize);
		}

		public void SetMapCenter(IPoint point) => SetView(WorldX(point.X), WorldY(point.Y), _worldSize);

		public void ShiftScreen(int dx, int dy) => SetView(_centerX + dx / _worldSize, _centerY + dy / _worldSize, _worldSize);

		public void ZoomIn() => Zoom(2, new Point(Width / 2, Height / 2));

		public void ZoomIn(Point screenLocation) => Zoom(2, screenLocation);

		public void ZoomOut() => Zoom(0.5, new Point(Width / 2, Height / 2));

		public void ZoomOut(Point screenLocation) => Zoom(0.5, screenLocation);

		public void SetNewArea(IPoint center, int scale)
		{
			var y = WorldY(center.Y);
			SetView(WorldX(center.X), y, WorldSize(scale, y));
		}

		/// <summary>
		/// Fits the envelope into the view; an empty one changes nothing.
		/// </summary>
		public void SetNewArea(Envelope envelope)
		{
			if (envelope == null || envelope.IsNull) return;
			double left = WorldX(envelope.MinX), right = WorldX(envelope.MaxX), top = WorldY(envelope.MaxY), bottom = WorldY(envelope.MinY);
			SetView((left + right) / 2, (top + bottom) / 2, Math.Min(ViewWidth / (right - left), ViewHeight / (bottom - top)));
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			SetView(_centerX, _centerY, _worldSize);
		}

		#endregion

		#region Отрисовка

		protected override void OnPaint(PaintEventArgs e)
		{
			Draw(e.Graphics);
			_tool?.Paint(e);
		}

		public Image GetBitmap()
		{
			var bitmap = new Bitmap(ViewWidth, ViewHeight);
			using (var g = Graphics.FromImage(bitmap))
			{
				Draw(g);
			}
			return bitmap;
		}

		/// <summary>
		/// Tools call Refresh after each mouse step; that repaint keeps the layers' loaded data
		/// unless the view moved, as reloading rebuilds the geofence shapes and drops the one being
		/// selected or dragged.
		/// </summary>
		public override void Refresh()
		{
			_refreshing = true;
			try
			{
				base.Refresh();
			}
			finally
			{
				_refreshing = false;
			}
		}

		private void Draw(Graphics g)
		{
			g.Clear(BackColor);
			DrawTiles(g);
			var envelope = Envelope;
			var load = !_refreshing || !Equals(envelope, _loadedEnvelope);
			_loadedEnvelope = envelope;
			foreach (var layer in Layers.Where(l => l.Enabled).ToList())
			{
				if (load) layer.LoadIntersectingLayerData(envelope);
				layer.Render(g);
			}
		}

		/// <summary>
		/// Tiles come synchronously from the provider and are kept in memory, missing ones too;
		/// x wraps around the world.
		/// </summary>
		private void DrawTiles(Graphics g)
		{
			var config = OSMConfig.Instance;
			var provider = GMapProviders.TryGetProvider(config.ActiveMapType) ?? GMapProviders.OpenStreetMap;
			GMapProvider.Mode = config.Mode;

			var zoom = Math.Min(Math.Max((int) Math.Round(Math.Log(_worldSize / GMapProvider.TileSize, 2)), 0), MaxTileZoom);
			var count = 1L << zoom;
			var size = _worldSize / count;
			var left = _centerX * _worldSize - Width / 2.0;
			var top = _centerY * _worldSize - Height / 2.0;

			for (var y = Math.Max((long) Math.Floor(top / size), 0); y < count && y * size < top + Height; y++)
			{
				for (var x = (long) Math.Floor(left / size); x * size < left + Width; x++)
				{
					var image = GetTile(provider, (x % count + count) % count, y, zoom);
					if (image == null) continue;
					int x0 = (int) Math.Round(x * size - left), x1 = (int) Math.Round((x + 1) * size - left);
					int y0 = (int) Math.Round(y * size - top), y1 = (int) Math.Round((y + 1) * size - top);
					g.DrawImage(image, new Rectangle(x0, y0, x1 - x0, y1 - y0));
				}
			}
		}

		private static Image GetTile(GMapProvider provider, long x, long y, int zoom)
		{
			var key = provider.Id + "/" + zoom + "/" + x + "/" + y;
			lock (_tiles)
			{
				if (!_tiles.TryGetValue(key, out var image))
				{
					if (_tiles.Count >= MaxCachedTiles) _tiles.Clear();
					_tiles[key] = image = provider.GetTileImage(x, y, zoom);
				}
				return image;
			}
		}

		#endregion

		#region Ввод

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			_tool?.MouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			_tool?.MouseMove(e);
			MouseLocationChanged?.Invoke(this, new MouseLocationChangedEventArgs(ScreenToGeo(e.Location)));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_tool?.MouseUp(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			_tool?.DoubleClick(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			_tool?.MouseWheel(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			_tool?.KeyDown(e);
		}

		/// <summary>
		/// Arrows, Enter and Esc go to the tool instead of moving the focus or closing the form.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Enter:
				case Keys.Escape:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// WinForms raises no event for the horizontal wheel.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == WM_MOUSEHWHEEL && _tool != null)
			{
				var lParam = (long) m.LParam;
				var location = PointToClient(new Point((short) lParam, (short) (lParam >> 16)));
				_tool.MouseHWheel(new MouseEventArgs(MouseButtons.None, 0, location.X, location.Y, (short) ((long) m.WParam >> 16)));
			}
		}

		#endregion

		#region Панель инструментов

		private List<ToolStripItem> CreateItems()
		{
			var providers = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, ToolTipText = "Источник карты" };
			FillProviders(providers);
			providers.DropDown += (sender, e) => FillProviders(providers);
			providers.SelectedIndexChanged += (sender, e) =>
			{
				if (providers.SelectedItem is MapTypeSettings settings && settings.Id != OSMConfig.Instance.ActiveMapType)
				{
					OSMConfig.Instance.ActiveMapType = settings.Id;
					Invalidate();
				}
			};

			var search = new SearchToolStripTextBox { ToolTipText = "Поиск адреса (Enter)", AutoSize = false, Width = 200 };
			search.KeyDown += (sender, e) =>
			{
				if (e.KeyCode != Keys.Enter || string.IsNullOrWhiteSpace(search.Text)) return;
				e.SuppressKeyPress = true;
				Search(search);
			};
			search.ClickOnPlace += place =>
			{
				SetMapCenter(new IPoint(place.lon, place.lat));
				search.ToggleTreeView(search, EventArgs.Empty);
			};

			return new List<ToolStripItem> { providers, search };
		}

		/// <summary>
		/// Lists the sources in use, and the active one even when it is not in use.
		/// </summary>
		private static void FillProviders(ToolStripComboBox providers)
		{
			var config = OSMConfig.Instance;
			providers.Items.Clear();
			foreach (var settings in config.MapTypeSettings.Where(s => s.Use || s.Id == config.ActiveMapType))
			{
				providers.Items.Add(settings);
				if (settings.Id == config.ActiveMapType) providers.SelectedIndex = providers.Items.Count - 1;
			}
		}

		/// <summary>
		/// Asks the lookup service in the background and opens the list of found places; places
		/// without an address are left out.
		/// </summary>
		private void Search(SearchToolStripTextBox search)
		{
			var fetcher = new HttpFetcher(SearchUrl) { WebProxy = Proxy };
			fetcher.RequestOptions.Add("format=json");
			fetcher.RequestOptions.Add("addressdetails=1");
			fetcher.RequestOptions.Add("polygon_text=1");
			fetcher.RequestOptions.Add("limit=10");
			var query = "q=" + Uri.EscapeDataString(search.Text.Trim());

			Task.Run(() => JsonConvert.DeserializeObject<Place[]>(fetcher.GetContent(new[] { query })))
				.ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						MessageBox.Show(this, "Не удалось выполнить поиск: " + t.Exception.GetBaseException().Message, "Поиск",
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					var places = (t.Result ?? new Place[0]).Where(p => p.Address != null).ToArray();
					search.SetPlaces(places);
					if (places.Length > 0) search.ToggleTreeView(search, EventArgs.Empty);
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		#endregion
	}
}
