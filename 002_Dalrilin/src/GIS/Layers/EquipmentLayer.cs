/*
 * Shows equipment positions as clustered map markers and keeps geofences as an editable layer.
 * EquipmentLayer reloads on each EquipmentDataUpdated event. It picks the unlocked units inside
 * the visible region and turns each into a marker with a status or custom icon. It then greedily
 * merges markers closer than MIN_DISTANCE on screen into EquipmentGroupMarker objects, which
 * Render draws. GeofenceLayer holds loaded shapes in _shapes and pending edits in _changedShapes,
 * and moves a shape between the two lists whenever its data state changes. Save writes the pending
 * edits to the repository and reloads; CancelEdit drops them and reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Dalrilin.EventBus.Events;
using Dalrilin.Extensions;
using Dalrilin.GIS.Shapes;
using Dalrilin.UI;

namespace Dalrilin.GIS.Layers
{
    public class EquipmentLayer : LayerBase, IEnumerable<EquipmentGroupMarker>
    {
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly IEquipmentMarkerAggregateService _markerAggregateService;

        /// <summary>
        /// When null, every unit qualifies; otherwise only units whose IDs are on the list are
        /// loaded.
        /// </summary>
        public List<Int64> EquipmentIDs { get; }

        private Int64? _selectedEquipment;
        /// <summary>
        /// Setting the current value again does nothing. A new value first asks the map to refresh
        /// so the selection frame moves, then raises SelectedEquipmentChanged.
        /// </summary>
        public Int64? SelectedEquipment
        {
            get => _selectedEquipment;
            set
            {
                if (_selectedEquipment == value)
                    return;

                _selectedEquipment = value;
                _map.Refresh();
                OnSelectedEquipmentChanged();
            }
        }

        public event EventHandler SelectedEquipmentChanged;
        private void OnSelectedEquipmentChanged()
        {
            SelectedEquipmentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The status icons are rendered once, shared by all instances, at MapIconSize.
        /// </summary>
        private static readonly Image MapIconOffline;
        private static readonly Image MapIconSignalLost;
        private static readonly Image MapIconStationary;
        /// <summary>
        /// Keyed by whole degrees from 0 to 360 inclusive (361 bitmaps). CreateMarker looks up the
        /// course here, and a course outside that range has no entry and throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Int16, Image> MapIconsMoving = new Dictionary<Int16, Image>();
        private const float Opacity = 0.5f;
        /// <summary>
        /// Screen distance in pixels below which a marker joins the base marker's group.
        /// </summary>
        private const int MIN_DISTANCE = 32;
        private const int MapIconSize = 24;

        /// <summary>
        /// Each status resource is drawn scaled into its own transparent 24×24 bitmap.
        /// </summary>
        static EquipmentLayer()
        {
            MapIconOffline = new Bitmap(MapIconSize, MapIconSize);
            using (var g = Graphics.FromImage(MapIconOffline))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                g.DrawImage(Dalrilin.Properties.Resources.map_Inaccessible, 0, 0, MapIconSize, MapIconSize);
            }

            MapIconSignalLost = new Bitmap(MapIconSize, MapIconSize);
            using (var g = Graphics.FromImage(MapIconSignalLost))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                g.DrawImage(Dalrilin.Properties.Resources.map_NotAvailableGPSData, 0, 0, MapIconSize, MapIconSize);
            }

            MapIconStationary = new Bitmap(MapIconSize, MapIconSize);
            using (var g = Graphics.FromImage(MapIconStationary))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                g.DrawImage(Dalrilin.Properties.Resources.map_Parking, 0, 0, MapIconSize, MapIconSize);
            }

            // One arrow bitmap is made per degree, so moving units need no rotation at paint time.
            for (short i = 0; i <= 360; i++)
            {
                var bitmap = new Bitmap(MapIconSize, MapIconSize);
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);

                    using (var path = new GraphicsPath())
                    {
                        // The three points are the bitmap's top-left, top-right and bottom-left
                        // corners. DrawImage with three points maps the image onto the
                        // parallelogram they span.
                        path.AddPolygon(new[]
                        {
                            new Point(0, 0),
                            new Point(MapIconSize, 0),
                            new Point(0, MapIconSize)
                        });
                        // Matrix calls prepend by default, so the points are first moved so the
                        // centre is at the origin, then rotated by i degrees, then moved back,
                        // turning the corners about the bitmap centre.
                        using (var transform = new Matrix())
                        {
                            transform.Translate(MapIconSize / 2.0f, MapIconSize / 2.0f);
                            transform.Rotate(i);
                            transform.Translate(-MapIconSize / 2.0f, -MapIconSize / 2.0f);
                            path.Transform(transform);
                        }

                        // PathPoints gives the rotated corners, so the resource is drawn turned
                        // within the bitmap, and any part that falls outside the 24×24 area is
                        // clipped.
                        g.DrawImage(Dalrilin.Properties.Resources.map_Moving, path.PathPoints);
                    }
                }
                MapIconsMoving.Add(i, bitmap);
            }
        }

        /// <summary>
        /// _markers is only scratch space for grouping, because LoadIntersectingLayerData empties
        /// it while it builds _groupMarkers.
        /// </summary>
        private List<EquipmentMarker> _markers = new List<EquipmentMarker>();
        private List<EquipmentGroupMarker> _groupMarkers = new List<EquipmentGroupMarker>();

        public EquipmentLayer(string layerName, bool enabled, IUiAggregateService uiAggregateService, List<Int64> equipmentIDs = null) : base(layerName, enabled)
        {
            _equipmentRepository = uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            _markerAggregateService = uiAggregateService.EquipmentMarkerAggregateService;
            EquipmentIDs = equipmentIDs;

            // The layer stays subscribed for its lifetime; Refresh ignores updates while the layer
            // is disabled or has no map control.
            uiAggregateService.EventAggregator.Subscribe<EquipmentDataUpdated>(Refresh);
        }

        private void Refresh(EquipmentDataUpdated obj)
        {
            if (_map?.Control == null || !_enabled)
                return;

            // Events may arrive on another thread. BeginInvoke posts the same call to the
            // control's thread, where InvokeRequired is false and the reload runs.
            if (_map.Control.InvokeRequired)
            {
                _map.Control.BeginInvoke(new Action<EquipmentDataUpdated>(Refresh), obj);
            }
            else
            {
                LoadIntersectingLayerData(_map.Envelope);
                _map.Refresh();
            }
        }

        /// <summary>
        /// Rebuilds the markers for the region and clusters them. A unit is kept only if it is
        /// unlocked (Locked is null), has a position inside the region and, when EquipmentIDs is
        /// set, has an ID on that list.
        /// </summary>
        public override void LoadIntersectingLayerData(Envelope region)
        {
            // CreateMarker runs in parallel, so the result is sorted by EquipmentId to give the
            // grouping loop a fixed order, in which the lowest ID seeds the first group.
            _markers = _equipmentRepository
                .GetAll()
                .Where(equipment => equipment.Locked == null)
                .Where(equipment => equipment.Data?.Position != null && region.Intersects(equipment.Data.Position.Coordinate))
                .Where(equipment => EquipmentIDs == null || EquipmentIDs.Contains(equipment.Id))
                .AsParallel()
                .Select(CreateMarker)
                .OrderBy(marker => marker.EquipmentId)
                .ToList();

            _groupMarkers = new List<EquipmentGroupMarker>();

            // Greedy clustering takes the first remaining marker as the base, and any other marker
            // whose Length from the base, not from the group, is under MIN_DISTANCE joins it.
            // Markers at x = 0, 20 and 40 on one row give the groups {0, 20} and {40}, because 40
            // lies 40 px from the base. Members of one group can therefore lie up to about twice
            // MIN_DISTANCE apart.
            while (_markers.Count > 0)
            {
                var baseMarker = _markers.First();
                var list = new List<EquipmentMarker> {baseMarker};
                // The scan runs backwards so RemoveAt shifts no index still to be visited. It
                // stops before index 0, the base itself, which is removed after the scan.
                for (var i = _markers.Count - 1; i > 0; i--)
                {
                    if (Length(baseMarker.ScreenLocation, _markers[i].ScreenLocation) < MIN_DISTANCE)
                    {
                        list.Add(_markers[i]);
                        _markers.RemoveAt(i);
                    }
                }
                _markers.RemoveAt(0);
                // The list holds the base first, then the joined markers in descending ID order,
                // so a group of three or more is anchored at the base.
                var groupMarker = new EquipmentGroupMarker(list);
                _groupMarkers.Add(groupMarker);
            }
        }

        /// <summary>
        /// Each group gets the current selection, so the group that contains it draws the selection
        /// frame.
        /// </summary>
        public override void Render(Graphics g)
        {
            foreach (var marker in _groupMarkers)
                marker.Draw(g, _selectedEquipment);
        }

        public IEnumerator<EquipmentGroupMarker> GetEnumerator()
        {
            return _groupMarkers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _groupMarkers.GetEnumerator();
        }

        /// <summary>
        /// The status icon is chosen in order of priority: offline, then signal lost, then
        /// stationary, else the arrow for the unit's course. That icon is used when the unit has no
        /// "icon" property, when the property converts to null, or when the icon repository returns
        /// null for either image requested below.
        /// </summary>
        private EquipmentMarker CreateMarker(Equipment equipment)
        {
            Image defaultImage;
            var data = equipment.Data;
            var screenLocation = _map.GeoToScreen(data.Position);

            if (data.IsOffline())
                defaultImage = MapIconOffline;
            else if (data.IsSignalLost())
                defaultImage = MapIconSignalLost;
            else if (data.IsStationary())
                defaultImage = MapIconStationary;
            else
                defaultImage = MapIconsMoving[data.Course];

            // icon is the unit's own image at 16 px. inactiveIcon is a 24 px image chosen from the
            // visualization settings and passed to the marker as its second image together with
            // its Opacity.
            IconMetadata icon = null;
            IconMetadata inactiveIcon = null;

            if (!equipment.Properties.TryGetValue("icon", out var jIcon))
                return new EquipmentMarker(equipment.Id, equipment.Label, data.Position, screenLocation, defaultImage);

            var equipmentIcon = jIcon.ToObject<EquipmentIcon>();
            if (equipmentIcon == null)
                return new EquipmentMarker(equipment.Id, equipment.Label, data.Position, screenLocation, defaultImage);

            var visualization = _markerAggregateService.UserSettings.Get().EquipmentVisualization;
            var iconRepository = _markerAggregateService.IconRepository;

            // With state icons, a stationary unit gets the parking icon and a moving unit gets the
            // moving icon, both tinted with the unit colour. An inactive unit switches to
            // InactiveIcon, untinted, when one is configured, and gets half opacity when
            // BlurInactive is set.
            if (visualization.UseStateIcons)
            {
                if (equipment.Data.IsStationary())
                {
                    // FromArgb(255, …) forces full alpha whatever alpha byte the stored colour
                    // integer carries, so 0x00FF0000 becomes opaque red.
                    inactiveIcon = new IconMetadata(visualization.ParkingIcon, MapIconSize)
                    {
                        Color = Color.FromArgb(255, Color.FromArgb(equipmentIcon.Color))
                    };

                    if (equipment.Data.IsInactive())
                    {
                        if (!string.IsNullOrEmpty(visualization.InactiveIcon))
                            inactiveIcon = new IconMetadata(visualization.InactiveIcon, MapIconSize);

                        if (visualization.BlurInactive)
                            inactiveIcon.Opacity = 0.5f;
                    }
                }
                else
                {
                    inactiveIcon = new IconMetadata(visualization.MovingIcon, MapIconSize)
                    {
                        Color = Color.FromArgb(255, Color.FromArgb(equipmentIcon.Color))
                    };

                    if (equipment.Data.IsInactive())
                    {
                        if (!string.IsNullOrEmpty(visualization.InactiveIcon))
                            inactiveIcon = new IconMetadata(visualization.InactiveIcon, MapIconSize);

                        if (visualization.BlurInactive)
                            inactiveIcon.Opacity = 0.5f;
                    }

                    // The angle is set after any inactive switch, so a configured InactiveIcon is
                    // also turned to the course.
                    inactiveIcon.Angle = data.Course;
                }
            }
            else
            {
                // Without state icons the unit's own image is reused at map size, at half opacity
                // when the unit is inactive and BlurInactive is set.
                inactiveIcon = new IconMetadata(equipmentIcon.Url, MapIconSize)
                {
                    Color = Color.FromArgb(255, Color.FromArgb(equipmentIcon.Color))
                };

                if (equipment.Data.IsInactive() && visualization.BlurInactive)
                    inactiveIcon.Opacity = 0.5f;
            }

            icon = new IconMetadata(equipmentIcon.Url, 16)
            {
                Color = Color.FromArgb(255, Color.FromArgb(equipmentIcon.Color))
            };

            var mapIcon = iconRepository.Get(icon);
            var overlayed = iconRepository.Get(inactiveIcon);

            // Both lookups must succeed; otherwise the unit falls back to the status icon with no
            // custom images.
            if (mapIcon != null && overlayed != null)
            {
                return new EquipmentMarker(equipment.Id, equipment.Label, data.Position, screenLocation, mapIcon, overlayed, inactiveIcon.Opacity);
            }

            return new EquipmentMarker(equipment.Id, equipment.Label, data.Position, screenLocation, defaultImage);
        }
    }

    public class GeofenceLayer : EditableLayer
    {
        private readonly IACL _acl;
        private readonly IUserSettingsRepository _settingsRepository;
        private readonly IGeofenceRepository _geofenceRepository;

        public GeofenceLayer(string layerName, bool enabled, Dalrilin.UI.IUiAggregateService uiAggregateService) : base(layerName, enabled)
        {
            _acl = uiAggregateService.ACL;
            _settingsRepository = uiAggregateService.EquipmentMarkerAggregateService.UserSettings;
            _geofenceRepository = uiAggregateService.GeofenceUnitOfWork.GeofenceRepository;
        }

        /// <summary>
        /// Clears only _shapes, so pending edits survive a reload, and skips any zone that has a
        /// pending shape so it is not drawn twice. Without the GeofencesView permission no zones
        /// are loaded. Zones missing from the user's VisibleGeofences, or whose envelope misses the
        /// region, are also skipped.
        /// </summary>
        public override void LoadIntersectingLayerData(Envelope region)
        {
            _shapes.Clear();

            if (!_acl.AccountACL.GeofencesView)
                return;

            var properties = _settingsRepository.Get();
            foreach (var zone in _geofenceRepository.GetAll().Where(z => properties.VisibleGeofences.Contains(z.Id)))
            {
                if (_changedShapes.Exists(s => s.Geofence?.Id == zone.Id))
                    continue;

                var envelope = zone.Polygon.EnvelopeInternal;
                if (!region.Intersects(envelope))
                    continue;

                ShapeBase shape;
                // Circle and line zones need Wide. A missing Wide or an unknown type throws and
                // ends the load, and the shapes added before it stay in the list.
                switch (zone.Type)
                {
                    case GeofenceType.Polygon:
                        shape = new Polygon(_map, Cursors.Default, zone);
                        break;
                    case GeofenceType.Circle:
                        if (zone.Wide.HasValue)
                            shape = new Circle(_map, Cursors.Default, zone);
                        else
                            throw new ArgumentOutOfRangeException();
                        break;
                    case GeofenceType.Line:
                        if (zone.Wide.HasValue)
                            shape = new Polyline(_map, Cursors.Default, zone);
                        else
                            throw new ArgumentOutOfRangeException();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The handler moves the shape between the lists when it is edited, deleted or made
                // clean again.
                shape.DataStateChanged += shape_DataStateChanged;
                _shapes.Add(shape);
            }
        }

        /// <summary>
        /// Pending deletions stay in _changedShapes until Save but are not drawn.
        /// </summary>
        public override void Render(Graphics g)
        {
            foreach (var shape in _shapes)
                shape.DrawGeometry(g);

            foreach (var shape in _changedShapes.Where(s => s.DataState != ShapeDataStates.Deleted))
                shape.DrawGeometry(g);

            // Labels are drawn in a second pass so each label lies above all geometry.
            foreach (var shape in _shapes)
                shape.DrawLabel(g);

            foreach (var shape in _changedShapes.Where(s => s.DataState != ShapeDataStates.Deleted))
                shape.DrawLabel(g);
        }

        public override bool HasChanges => _changedShapes.Count > 0;

        /// <summary>
        /// Yields pending shapes first and loaded ones after, each list from its most recently
        /// added entry back.
        /// </summary>
        public override IEnumerator<ShapeBase> GetEnumerator()
        {
            for (var i = _changedShapes.Count - 1; i >= 0; i--)
                yield return _changedShapes[i];
            for (var i = _shapes.Count - 1; i >= 0; i--)
                yield return _shapes[i];
        }

        /// <summary>
        /// An added shape goes straight to the pending list and is tracked for later state changes.
        /// </summary>
        public override void Add(ShapeBase item)
        {
            item.DataStateChanged += shape_DataStateChanged;
            _changedShapes.Add(item);
        }

        public override void Clear() => throw new NotSupportedException();
        public override bool Contains(ShapeBase item) => throw new NotSupportedException();
        public override void CopyTo(ShapeBase[] array, int arrayIndex) => throw new NotSupportedException();

        /// <summary>
        /// Pending deletions are counted here even though Render hides them.
        /// </summary>
        public override int Count => _changedShapes.Count + _shapes.Count;

        public override bool IsReadOnly => false;
        public override bool Remove(ShapeBase item) => throw new NotSupportedException();

        /// <summary>
        /// Applies each pending shape according to its state, and any other state does nothing. The
        /// pending list is cleared only after every repository call returns, so a call that throws
        /// leaves the edits in place. The reload then brings saved zones back as loaded shapes when
        /// the layer is enabled.
        /// </summary>
        public override void Save()
        {
            foreach (var shape in _changedShapes)
            {
                switch (shape.DataState)
                {
                    case ShapeDataStates.New:
                        _geofenceRepository.Add(shape.Geofence);
                        break;
                    case ShapeDataStates.Deleted:
                        _geofenceRepository.Delete(shape.Geofence);
                        break;
                    case ShapeDataStates.Modified:
                        _geofenceRepository.Edit(shape.Geofence);
                        break;
                }
            }
            _changedShapes.Clear();

            if (_enabled)
                LoadIntersectingLayerData(_map.Envelope);
        }

        /// <summary>
        /// Drops pending edits. The reload restores zones that left _shapes when they were edited
        /// or deleted; while the layer is disabled they stay off the map until the next load.
        /// </summary>
        public override void CancelEdit()
        {
            _changedShapes.Clear();

            if (_enabled)
                LoadIntersectingLayerData(_map.Envelope);
        }

        private readonly List<ShapeBase> _changedShapes = new List<ShapeBase>();
        private readonly List<ShapeBase> _shapes = new List<ShapeBase>();
        /// <summary>
        /// Keeps each shape in the list that matches its state. Clean returns it to _shapes.
        /// Deleted moves a loaded shape to the pending list and drops a New shape entirely, since
        /// the repository never held it; a Modified shape stays pending, now to be deleted. Any
        /// other state moves the shape to the pending list.
        /// </summary>
        private void shape_DataStateChanged(object sender, ShapeBase.DataStateChangedEventArgs e)
        {
            var shape = sender as ShapeBase;
            if (e.NewValue == ShapeDataStates.Clean)
            {
                _shapes.Add(shape);
                _changedShapes.Remove(shape);
            }
            else if (e.NewValue == ShapeDataStates.Deleted)
            {
                switch (e.OldValue)
                {
                    case ShapeDataStates.Clean:
                        _changedShapes.Add(shape);
                        _shapes.Remove(shape);
                        break;
                    case ShapeDataStates.New:
                        _changedShapes.Remove(shape);
                        break;
                }
            }
            else
            {
                _changedShapes.Add(shape);
                _shapes.Remove(shape);
            }
        }
    }
}
