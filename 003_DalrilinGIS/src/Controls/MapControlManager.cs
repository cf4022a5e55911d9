using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using IPoint = NetTopologySuite.Geometries.Point;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Tools;

namespace Dalrilin.GIS.Controls
{
    /// <summary>
    /// Hosts the map plug-in that shows MapType. Layers and tools added before MapType is set are
    /// handed to the map when it is created; a click on the map is raised as this control's Click.
    /// </summary>
    public class MapControlManager : UserControl
    {
        private readonly List<ILayerBase> _layers = new List<ILayerBase>();
        private readonly List<MapToolBase> _tools = new List<MapToolBase>();
        private MapToolBase _tool;
        private MapTypes _mapType;

        /// <summary>
        /// Proxy for the maps' web requests, set from the application's proxy settings.
        /// </summary>
        public static IWebProxy Proxy { get; set; }

        public event EventHandler<ScaleChangedEventArgs> MapScaleChanged;
        public event EventHandler<MouseLocationChangedEventArgs> MouseLocationChanged;

        public IMapControl ActiveMapControl { get; private set; }

        public List<ILayerBase> Layers => ActiveMapControl != null ? ActiveMapControl.Layers : _layers;

        public MapTypes MapType
        {
            get { return _mapType; }
            set
            {
                _mapType = value;
                if (ActiveMapControl == null || !ActiveMapControl.MapInfo.MapTypes.Contains(value))
                {
                    SetMapControl(CreateMapControl(value));
                }
            }
        }

        public MapToolBase Tool
        {
            get { return _tool; }
            set
            {
                _tool = value;
                if (ActiveMapControl != null) ActiveMapControl.Tool = value;
            }
        }

        public int MapScale
        {
            get { return ActiveMapControl?.MapScale ?? 0; }
            set { if (ActiveMapControl != null) ActiveMapControl.MapScale = value; }
        }

        public void AddLayer(ILayerBase layer)
        {
            Layers.Add(layer);
            layer.EnabledChanged += (sender, e) => ActiveMapControl?.Control.Invalidate();
            if (ActiveMapControl != null) layer.SetMap(ActiveMapControl);
        }

        public void AddTool(MapToolBase tool)
        {
            _tools.Add(tool);
            if (ActiveMapControl != null) tool.SetMap(ActiveMapControl);
        }

        public void ZoomIn() => ActiveMapControl?.ZoomIn();

        public void ZoomOut() => ActiveMapControl?.ZoomOut();

        public void SetMapCenter(IPoint point) => ActiveMapControl?.SetMapCenter(point);

        public void SetNewArea(IPoint center, int scale) => ActiveMapControl?.SetNewArea(center, scale);

        public void SetNewArea(Envelope envelope) => ActiveMapControl?.SetNewArea(envelope);

        public void SaveSettings() => ActiveMapControl?.Settings.Save();

        private void SetMapControl(IMapControl map)
        {
            var layers = Layers.ToList();
            if (ActiveMapControl != null)
            {
                Controls.Remove(ActiveMapControl.Control);
                ActiveMapControl.Control.Dispose();
            }
            ActiveMapControl = map;
            map.Proxy = Proxy;
            map.Layers.AddRange(layers);
            layers.ForEach(l => l.SetMap(map));
            _tools.ForEach(t => t.SetMap(map));
            map.Tool = _tool;
            map.MapScaleChanged += (sender, e) => MapScaleChanged?.Invoke(this, e);
            map.MouseLocationChanged += (sender, e) => MouseLocationChanged?.Invoke(this, e);
            map.Control.Click += (sender, e) => OnClick(e);
            map.Control.Dock = DockStyle.Fill;
            Controls.Add(map.Control);
        }

        /// <summary>
        /// The first plug-in whose MapInfo lists the map type is used.
        /// </summary>
        private static IMapControl CreateMapControl(MapTypes mapType)
        {
            foreach (var map in CreateMapControls())
            {
                if (map.MapInfo.MapTypes.Contains(mapType)) return map;
                map.Control.Dispose();
            }

            throw new InvalidOperationException("Не найден модуль карты для типа " + mapType);
        }

        /// <summary>
        /// Plug-ins are the concrete IMapControl types with a parameterless constructor in the
        /// Dalrilin assemblies; the OSM plug-in's assembly is loaded first, as nothing else may have
        /// loaded it yet. Each is created as the sequence is walked.
        /// </summary>
        public static IEnumerable<IMapControl> CreateMapControls()
        {
            try
            {
                Assembly.Load("Dalrilin.GIS.OSM");
            }
            catch (Exception)
            {
            }

            var types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name.StartsWith("Dalrilin"))
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .Where(t => typeof(IMapControl).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);

            return types.Select(type => (IMapControl)Activator.CreateInstance(type));
        }
    }
}
