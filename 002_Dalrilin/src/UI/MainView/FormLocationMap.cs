/*
 * Shows a docked GIS map document with an equipment layer and a geofence layer, plus tools for
 * panning, zooming, selecting, drawing geofence shapes, measuring and routing. The first
 * constructor builds the unfiltered all-equipment map, which hides on close. The second builds a
 * named map limited to given equipment IDs, with a label-colour menu, and is really closed. Both
 * run InitializeComponent and then Initialize, which registers the layers and tools with
 * mapControlManager. GetPersistString saves the map's name, IDs and colour as JSON. A watchlist
 * subscribes Refresh to equipment updates so watched units stay in view while this map is the
 * active document.
 */
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using Dalrilin.Domain.Model;
using Dalrilin.EventBus;
using Dalrilin.EventBus.Events;
using Dalrilin.GIS;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Tools;
using Dalrilin.Reports;
using Dalrilin.UI.Controls.ColorPicker;
using Stimulsoft.Controls.Win.DotNetBar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Repository;
using Point = NetTopologySuite.Geometries.Point;

namespace Dalrilin.UI.MainView
{
    /// <summary>
    /// Map document registered as an IMapForm; most of its IMapForm members pass straight through
    /// to mapControlManager.
    /// </summary>
    public class FormLocationMap : DockFormBase, IMapForm
    {
        private readonly MainForm _formMain;
        private readonly FormMonitoring _formMonitoring;
        private readonly IUiAggregateService _uiAggregateService;
        private readonly IWizardPageAggregateService _wizardPageAggregateService;
        private readonly IReportDispatcher _reportDispatcher;
        private readonly IReportHandlerAggregateService _reportHandlerAggregateService;
        private readonly IEquipmentRepository _equipmentRepository;
        /// <summary>
        /// Backing value of the Tool property; it can differ from mapControlManager.Tool when a
        /// value without a switch case is assigned.
        /// </summary>
        private MapTools _tool;
        private EquipmentPanTool _equipmentPanTool;
        private ZoomTool _zoomTool;
        private SelectTool _selectTool;
        private CircleTool _circleTool;
        private PolygonTool _polygonTool;
        private PolylineTool _polylineTool;
        private AreaTool _areaTool;
        private DistanceTool _distanceTool;
        private RoutingTool _routingTool;
        private GeofenceLayer _geofenceLayer;
        private EquipmentLayer _equipmentLayer;
        /// <summary>
        /// Set by SetWatchlist and handed back to the event aggregator by ResetWatchlist.
        /// </summary>
        private Subscription<EquipmentDataUpdated> _subscription;
        /// <summary>
        /// Set only by the second constructor; the first leaves it false, which GetPersistString
        /// ignores because that map has no ID list.
        /// </summary>
        private readonly bool _persist;
        private IContainer components;
        private MapControlManager mapControlManager;

        /// <summary>
        /// The first constructor passes null IDs to the layer, and ZoomToDefault then bounds every
        /// unit in the repository; GetPersistString always keeps the state of a map whose list is
        /// null.
        /// </summary>
        public List<long> EquipmentIDs => _equipmentLayer?.EquipmentIDs;
        public List<long> Watchlist { get; private set; } = new List<long>();
        public long? SelectedEquipment
        {
            get { return _equipmentLayer.SelectedEquipment; }
            // The handler is detached while the value is set, so a selection pushed in from
            // outside is not echoed back to the monitoring form, and it is then reattached.
            set { _equipmentLayer.SelectedEquipmentChanged -= EquipmentLayerSelectedEquipmentChanged; _equipmentLayer.SelectedEquipment = value; _equipmentLayer.SelectedEquipmentChanged += EquipmentLayerSelectedEquipmentChanged; }
        }

        public FormLocationMap(
            MainForm formMain,
            FormMonitoring formMonitoring,
            IUiAggregateService uiAggregateService,
            IWizardPageAggregateService wizardPageAggregateService,
            IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService)
        {
            _formMain = formMain;
            _formMonitoring = formMonitoring;
            _uiAggregateService = uiAggregateService;
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;
            // Repository used for all position lookups in FindEquipment, ZoomToDefault and
            // Refresh.
            _equipmentRepository = _uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            // InitializeComponent must run before Initialize, because Initialize adds layers and
            // tools to mapControlManager, which is created there.
            InitializeComponent();
            TabText = Text = "Все объекты";
            _equipmentLayer = new EquipmentLayer("Объекты", true, uiAggregateService, null);
            Initialize();
            // With HideOnClose the user's close only hides this form, so the map settings are
            // saved only when the form really closes.
            HideOnClose = true;
            FormClosed += (sender, e) => mapControlManager.SaveSettings();
        }

        /// <summary>
        /// Вызывается при создании карты из файла (из восстановления сессии или перемещения карты при смене монитора)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="equipmentIDs"></param>
        /// <param name="labelColor"></param>
        /// <param name="persist"></param>
        public FormLocationMap(
            MainForm formMain,
            FormMonitoring formMonitoring,
            IUiAggregateService uiAggregateService,
            IWizardPageAggregateService wizardPageAggregateService,
            IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService,
            string name,
            List<long> equipmentIDs,
            Color? labelColor = null,
            bool persist = true)
        {
            // Unlike the first constructor, this one rejects null main and monitoring forms,
            // because the selection and status handlers dereference both.
            _formMain = formMain ?? throw new ArgumentNullException(nameof(formMain));
            _formMonitoring = formMonitoring ?? throw new ArgumentNullException(nameof(formMonitoring));
            _uiAggregateService = uiAggregateService;
            _wizardPageAggregateService = wizardPageAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;
            _equipmentRepository = _uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            _persist = persist;
            InitializeComponent();
            var colorMenu = new ToolStripMenuItem() { Text = "Цвет ярлыка..." };
            colorMenu.Click += new EventHandler(toolStripMenuItemLabelColor_Click);
            var separator = new ToolStripSeparator();
            // Both items are inserted at index 0, so the colour item ends up first, then the
            // separator, then the existing tab menu items.
            contextMenuStripTab.Items.Insert(0, separator);
            contextMenuStripTab.Items.Insert(0, colorMenu);
            TabText = Text = name;
            // Null means no label colour; the value comes from the restored JSON or from the
            // caller.
            LabelColor = labelColor;
            _equipmentLayer = new EquipmentLayer("Объекты", true, uiAggregateService, equipmentIDs);
            Initialize();
            // Closing this map removes it rather than hiding it, unlike the all-equipment map.
            HideOnClose = false;
        }

        /// <summary>
        /// Layers must exist before the tools, since the pan, select and drawing tools receive the
        /// geofence layer. Tool is set last, because its setter reads the tool fields created here.
        /// Both constructors use the default map type.
        /// </summary>
        private void Initialize(MapTypes mapType = MapTypes.Open)
        {
            // The geofence layer starts with the application-wide visibility flag, and
            // GeofenceLayerEnabledChanged writes changes back to it, so later maps open with the
            // last state.
            _geofenceLayer = new GeofenceLayer("Геозоны", DalrilinApplicationContext.Instance.ShowGeozoneLayer, _uiAggregateService);
            _geofenceLayer.EnabledChanged += GeofenceLayerEnabledChanged;
            _equipmentLayer.SelectedEquipmentChanged += EquipmentLayerSelectedEquipmentChanged;
            mapControlManager.AddLayer(_geofenceLayer);
            mapControlManager.AddLayer(_equipmentLayer);
            _equipmentPanTool = new EquipmentPanTool(_uiAggregateService, _wizardPageAggregateService, _reportDispatcher, _reportHandlerAggregateService, _formMain, _formMonitoring, _equipmentLayer, _geofenceLayer);
            _zoomTool = new ZoomTool();
            _selectTool = new SelectTool(_uiAggregateService, new List<EditableLayer> { _geofenceLayer });
            _circleTool = new CircleTool(_uiAggregateService, _geofenceLayer);
            _polygonTool = new PolygonTool(_uiAggregateService, _geofenceLayer);
            _polylineTool = new PolylineTool(_uiAggregateService, _geofenceLayer);
            _areaTool = new AreaTool();
            _distanceTool = new DistanceTool();
            _routingTool = new RoutingTool(_uiAggregateService);
            mapControlManager.AddTool(_equipmentPanTool);
            mapControlManager.AddTool(_zoomTool);
            mapControlManager.AddTool(_selectTool);
            mapControlManager.AddTool(_circleTool);
            mapControlManager.AddTool(_polygonTool);
            mapControlManager.AddTool(_polylineTool);
            mapControlManager.AddTool(_areaTool);
            mapControlManager.AddTool(_distanceTool);
            mapControlManager.AddTool(_routingTool);
            mapControlManager.MapType = mapType;
            Tool = MapTools.Pan;
        }

        private void FormLocationMap_Shown(object sender, EventArgs e)
        {
            // Fits the view to the equipment positions the first time the form is shown.
            ZoomToDefault();
        }

        private void FormLocationMap_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The active tool is exited before saving, so any shape still being drawn is ended
            // before the layers are checked.
            mapControlManager.Tool.Exit();
            // Geofence edits are saved only for a user close; other close reasons skip the save.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                mapControlManager.Layers
                        .OfType<EditableLayer>()
                        .Where(l => l.HasChanges)
                        .ToList()
                        .ForEach(l => l.Save());
            }
        }

        /// <summary>
        /// Example: a filtered map with persist false returns an empty string, while the
        /// all-equipment map always returns JSON. Null fields such as a missing colour or a null ID
        /// list are left out of the output.
        /// </summary>
        protected override string GetPersistString()
        {
            var options = new Options
            {
                Name = Text,
                UnitIds = EquipmentIDs,
                LabelColor = LabelColor
            };
            var result = JsonConvert.SerializeObject(options, Formatting.None, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto
            });
            return EquipmentIDs == null || _persist ? result : string.Empty;
        }

        /// <summary>
        /// Only members marked JsonProperty are serialized, so the colour is stored as the integer
        /// OptLabelColor and not through LabelColor. The type value is read-only and is only
        /// written out.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        public sealed class Options
        {
            [JsonProperty(PropertyName = @"type")]
            public string Type => typeof(FormLocationMap).ToString();

            [JsonProperty(PropertyName = @"name")]
            public string Name { get; set; }

            [JsonProperty(PropertyName = @"unit_ids")]
            public List<long> UnitIds { get; set; }

            [JsonProperty(PropertyName = @"color")]
            public int? OptLabelColor
            {
                // ToArgb packs alpha, red, green and blue into one int; for example Color.Red
                // becomes -65536, and FromArgb(-65536) in the setter restores the same components
                // as an unnamed colour.
                get => LabelColor?.ToArgb();
                set
                {
                    if (value.HasValue)
                    {
                        LabelColor = Color.FromArgb(value.Value);
                    }
                    else
                    {
                        LabelColor = null;
                    }
                }
            }

            public Color? LabelColor { get; set; }
        }

        private void toolStripMenuItemLabelColor_Click(object sender, EventArgs e)
        {
            using (var colorDialog = new CustomColorDialog())
            {
                colorDialog.SetStyle(eDotNetBarStyle.Office2010);
                LocalizeDialog(colorDialog);
                // With no label colour set, the dialog starts from Color.Empty.
                colorDialog.CurrentColor = LabelColor ?? Color.Empty;
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    // The label colour changes only when the dialog is confirmed with OK;
                    // cancelling keeps the old value.
                    LabelColor = colorDialog.NewColor;
                }
            }
        }

        /// <summary>
        /// For each dialog caption, the localized text replaces the designer text only when the
        /// lookup returns a non-empty string; otherwise the built-in caption stays.
        /// </summary>
        private static void LocalizeDialog(CustomColorDialog colorDialog)
        {
            using (var localizationManager = new LocalizationManager())
            {
                var localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogOKButton);
                if (localization != "")
                {
                    colorDialog.buttonOK.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogCancelButton);
                if (localization != "")
                {
                    colorDialog.buttonCancel.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogNewColorLabel);
                if (localization != "")
                {
                    colorDialog.labelNewColor.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogCurrentColorLabel);
                if (localization != "")
                {
                    colorDialog.labelCurrentColor.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogStandardColorsLabel);
                if (localization != "")
                {
                    colorDialog.labelStandardColors.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogCustomColorsLabel);
                if (localization != "")
                {
                    colorDialog.labelCustomColors.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogGreenLabel);
                if (localization != "")
                {
                    colorDialog.labelGreen.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogBlueLabel);
                if (localization != "")
                {
                    colorDialog.labelBlue.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogRedLabel);
                if (localization != "")
                {
                    colorDialog.labelRed.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerTabStandard);
                if (localization != "")
                {
                    colorDialog.tabItemStandard.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerTabCustom);
                if (localization != "")
                {
                    colorDialog.tabItemCustom.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerCaption);
                if (localization != "")
                {
                    colorDialog.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogColorModelLabel);
                if (localization != "")
                {
                    colorDialog.labelColorModel.Text = localization;
                }

                localization = localizationManager.GetLocalizedString(LocalizationKeys.ColorPickerDialogRgbLabel);
                if (localization != "")
                {
                    // The localized text replaces the first entry of the colour-model combo box
                    // rather than a label.
                    colorDialog.comboColorModel.Items[0] = localization;
                }
            }
        }

        private void GeofenceLayerEnabledChanged(object sender, EventArgs e)
        {
            // Stores this layer's visibility as the application-wide default that Initialize reads
            // for new maps.
            DalrilinApplicationContext.Instance.ShowGeozoneLayer = _geofenceLayer.Enabled;
        }

        public void FindEquipment(long equipmentId)
        {
            // An unknown ID or a unit without a position leaves the map where it is.
            var coordinate = _equipmentRepository.GetById(equipmentId)?.Data?.Position;
            if (coordinate != null)
            {
                mapControlManager.SetMapCenter(coordinate);
            }
        }

        #region Реализация требуемой IMapForm
        /// <summary>
        /// Установить список наблюдения
        /// </summary>
        /// <param name="watchlist"></param>
        public void SetWatchlist(List<long> watchlist)
        {
            // The list is kept by reference, not copied, and each call subscribes Refresh to every
            // equipment data update.
            Watchlist = watchlist;
            _subscription = _uiAggregateService.EventAggregator.Subscribe<EquipmentDataUpdated>(Refresh);
        }

        /// <summary>
        /// Сбросить список наблюдения
        /// </summary>
        public void ResetWatchlist()
        {
            _uiAggregateService.EventAggregator.UnSubscribe(_subscription);
            // Clear empties the very list object passed to SetWatchlist, since Watchlist holds
            // that reference.
            Watchlist.Clear();
        }

        [Browsable(false)]
        public MapTools Tool
        {
            get { return _tool; }
            set
            {
                _tool = value;
                // Maps the enum value to the matching tool instance created in Initialize; a value
                // with no case here changes _tool but leaves the active map tool as it was.
                switch (_tool)
                {
                    case MapTools.Pan:
                        mapControlManager.Tool = _equipmentPanTool;
                        break;
                    case MapTools.Zoom:
                        mapControlManager.Tool = _zoomTool;
                        break;
                    case MapTools.Distance:
                        mapControlManager.Tool = _distanceTool;
                        break;
                    case MapTools.Routing:
                        mapControlManager.Tool = _routingTool;
                        break;
                    case MapTools.Circle:
                        mapControlManager.Tool = _circleTool;
                        break;
                    case MapTools.Polygon:
                        mapControlManager.Tool = _polygonTool;
                        break;
                    case MapTools.Polyline:
                        mapControlManager.Tool = _polylineTool;
                        break;
                    case MapTools.Select:
                        mapControlManager.Tool = _selectTool;
                        break;
                    case MapTools.Area:
                        mapControlManager.Tool = _areaTool;
                        break;
                }
            }
        }

        [Browsable(false)]
        public int MapScale
        {
            get => mapControlManager.MapScale;
            set => mapControlManager.MapScale = value;
        }

        /// <summary>
        /// Список слоев карты
        /// </summary>
        [Browsable(false)]
        public List<ILayerBase> Layers => mapControlManager.Layers;

        /// <summary>
        /// Увеличить масштаб карты
        /// </summary>
        public void ZoomIn() => mapControlManager.ZoomIn();

        /// <summary>
        /// Уменьшить масштаб карты
        /// </summary>
        public void ZoomOut() => mapControlManager.ZoomOut();

        /// <summary>
        /// Приблизить карту к расположению объектов
        /// </summary>
        public void ZoomToDefault()
        {
            // The envelope starts null and grows only from known coordinates; units without a
            // position are skipped.
            var envelope = new Envelope();

            // Если не указан список объектов то получим границы всех установок
            if (EquipmentIDs == null)
            {
                _equipmentRepository.GetAll()
                             .Select(equipment => equipment.Data?.Position?.Coordinate)
                             .Where(coordinate => coordinate != null)
                             .ToList()
                             .ForEach(coordinate => envelope.ExpandToInclude(coordinate));
            }

            // Добавляем в границы выводимые объекты
            EquipmentIDs?
                .Select(id => _equipmentRepository.GetById(id)?.Data?.Position?.Coordinate)
                .Where(coordinate => coordinate != null)
                .ToList()
                .ForEach(coordinate => envelope.ExpandToInclude(coordinate));

            // Если определились координаты то центруем карту относительно них
            if (!envelope.IsNull)
            {
                // Zero area happens for a single point or for points in a line along one axis,
                // e.g. units at (10,50) and (12,50) give width 2 and height 0. The map then
                // centres on (11,50) through SetNewArea with 1000.
                if (!(envelope.Area > 0))
                {
                    mapControlManager.SetNewArea(new Point(envelope.Centre), 1000);
                }
                else
                {
                    // With a real area, Zoom(110) is applied before the envelope is set;
                    // ZoomToEnvelope and Refresh use the same step.
                    envelope.Zoom(110);
                    mapControlManager.SetNewArea(envelope);
                }
            }
        }

        public void ZoomToEnvelope(Envelope envelope)
        {
            // Zoom is called on the caller's envelope object itself, not on a copy, before it is
            // applied.
            envelope.Zoom(110);
            mapControlManager.SetNewArea(envelope);
        }

        public MapTypes MapType
        {
            get => mapControlManager.MapType;
            set => mapControlManager.MapType = value;
        }

        public IMapControl ActiveMap => mapControlManager.ActiveMapControl;
        #endregion



        /// <summary>
        /// Only the active map document passes its selection to the monitoring form, so background
        /// maps cannot override it.
        /// </summary>
        private void EquipmentLayerSelectedEquipmentChanged(object sender, EventArgs e)
        {
            if (_formMain.DockPanel.ActiveDocument == this)
            {
                _formMonitoring.SelectedEquipment = _equipmentLayer.SelectedEquipment;
            }
        }

        private void mapControlManager_ScaleChanged(object sender, ScaleChangedEventArgs e)
        {
            // Scale and mouse-position updates go to the main form's status display only from the
            // active map, so several open maps do not overwrite each other.
            if (_formMain.DockPanel.ActiveDocument == this)
            {
                _formMain.UpdateZoomValue(e.Zoom);
            }
        }

        private void mapControlManager_MouseLocationChanged(object sender, MouseLocationChangedEventArgs e)
        {
            if (_formMain.DockPanel.ActiveDocument == this)
            {
                _formMain.UpdateMouseLocation(e.Location);
            }
        }

        private void mapControlManager_Click(object sender, EventArgs e)
        {
            // A click on the map makes this form the active document, which the handlers above and
            // Refresh check for.
            Activate();
        }

        /// <summary>
        /// Receives every EquipmentDataUpdated event while a watchlist is set and moves the view
        /// only when this map is the active document.
        /// </summary>
        private void Refresh(EquipmentDataUpdated obj)
        {
            // Если форма разрушена то выходим
            if (IsDisposed)
            {
                return;
            }

            // Если вызов пришёл из другого потока
            if (InvokeRequired)
            {
                // Повторяем вызов в потоке формы
                BeginInvoke(new Action<EquipmentDataUpdated>(Refresh), obj);
                return;
            }

            // Если карта не активна или в списке наблюдения нет информации то выходим
            if (_formMain.DockPanel.ActiveDocument != this || !Watchlist.Any())
            {
                return;
            }

            // Если в списке наблюдения только одна установка
            if (Watchlist.Count == 1)
            {
                var coordinate = _equipmentRepository.GetById(Watchlist.First())?.Data?.Position;

                // Если координата установки определена то продолжаем
                if (coordinate != null)
                {
                    var point = mapControlManager.ActiveMapControl.GeoToScreen(coordinate);

                    // Если точка попала в пределы видимости карты то ничего не делаем иначе
                    // проевращаем в центр карты
                    if (!(point.X > 20 && point.Y > 20 && point.X < mapControlManager.Width - 20 && point.Y < mapControlManager.Height - 20))
                    {
                        mapControlManager.SetMapCenter(coordinate);
                    }
                }
            }
            // Если список наблюдения содержит несколько установок
            else
            {
                // With several watched units, the view is fitted to all of their known positions.
                var envelope = new Envelope();

                Watchlist
                    .Select(id => _equipmentRepository.GetById(id)?.Data?.Position?.Coordinate)
                    .Where(coordinate => coordinate != null)
                    .ToList()
                    .ForEach(coordinate => envelope.ExpandToInclude(coordinate));

                if (!envelope.IsNull)
                {
                    // Unlike ZoomToDefault, a zero-area envelope here only recentres the map and
                    // keeps the current scale.
                    if (!(envelope.Area > 0))
                    {
                        // Формируем bounding box вокрю одной точки то устанавливаем её в центр карты
                        mapControlManager.SetMapCenter(new Point(envelope.Centre));
                    }
                    else
                    {
                        envelope.Zoom(110);
                        mapControlManager.SetNewArea(envelope);
                    }
                }
            }
        }


        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container before the base dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates mapControlManager and wires its scale, mouse-location and click events, plus the
        /// form's FormClosed and Shown handlers. The FormClosed handler wired here runs besides the
        /// settings-saving handler added by the first constructor. DockAreas limits the form to the
        /// document area.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLocationMap));
            this.mapControlManager = new Dalrilin.GIS.Controls.MapControlManager();
            this.SuspendLayout();
            // 
            // mapControlManager
            // 
            this.mapControlManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapControlManager.Location = new System.Drawing.Point(0, 0);
            this.mapControlManager.Name = "mapControlManager";
            this.mapControlManager.Size = new System.Drawing.Size(513, 459);
            this.mapControlManager.TabIndex = 0;
            this.mapControlManager.MapScaleChanged += new System.EventHandler<Dalrilin.GIS.Controls.ScaleChangedEventArgs>(this.mapControlManager_ScaleChanged);
            this.mapControlManager.MouseLocationChanged += new System.EventHandler<Dalrilin.GIS.Controls.MouseLocationChangedEventArgs>(this.mapControlManager_MouseLocationChanged);
            this.mapControlManager.Click += new System.EventHandler(this.mapControlManager_Click);
            // 
            // FormLocationMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(513, 459);
            this.Controls.Add(this.mapControlManager);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CarsMapForm";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.TabText = "Карта";
            this.Text = "Карта";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormLocationMap_FormClosed);
            this.Shown += new System.EventHandler(this.FormLocationMap_Shown);
            this.ResumeLayout(false);

        }
    }
}
