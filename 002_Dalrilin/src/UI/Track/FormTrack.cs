/*
 * Shows the track of one Equipment over a time period on a map that also carries a geofence layer
 * and a set of drawing and measuring tools. LoadIntervalAsync loads the layer's data on a
 * BackgroundWorker; on completion the form fills the state tree and point grid and docks itself
 * into the main form, or closes on error or empty data. Playback position is the trackBarTime
 * value in whole seconds from _from. Every navigation path (buttons, timer, tree and grid
 * double-clicks, information point clicks) sets that value, and its ValueChanged handler moves the
 * layer's current time. Play speed and marker visibility are read from shared settings on Shown
 * and written back on FormClosed.
 */
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Dalrilin.Domain.Model;
using Dalrilin.GIS;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Layers.Track;
using Dalrilin.GIS.Layers.Track.States;
using Dalrilin.GIS.Tools;
using Dalrilin.Options;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;
using Dalrilin.UI.MainView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalrilin.UI.Track
{
    /// <summary>
    /// Трек одного объекта: карта с треком, дерево состояний, список точек трека и воспроизведение
    /// </summary>
    public class FormTrack : DockFormBase, ITrackForm
    {
        #region Поля

        /// <summary>
        /// Used to count running queries, to dock this form, and to update the zoom and mouse
        /// location shown in the main window.
        /// </summary>
        private readonly MainForm _formMain;
        private readonly Equipment _equipment;
        /// <summary>
        /// Settings object shared application-wide; play speed index and marker visibility are read
        /// on Shown and written back on FormClosed.
        /// </summary>
        private readonly TrackSettings _trackSettings;

        /// <summary>
        /// Last value set through Tool; the switch there maps it onto one of the tool instances
        /// below.
        /// </summary>
        private MapTools _tool;

        private TrackPanTool _panTool;
        private ZoomTool _zoomTool;
        private SelectTool _selectTool;
        private CircleTool _circleTool;
        private PolygonTool _polygonTool;
        private PolylineTool _polylineTool;
        private AreaTool _areaTool;
        private DistanceTool _distanceTool;
        private RoutingTool _routingTool;

        /// <summary>
        /// Start and end of the loaded period; trackBarTime counts whole seconds from _from, and
        /// _till is capped at the current time.
        /// </summary>
        private DateTime _from;
        private DateTime _till;
        /// <summary>
        /// Optional time to place the trackbar at after loading; null leaves the trackbar where it
        /// is.
        /// </summary>
        private DateTime? _seekTime;

        private readonly EquipmentTrackLayer _trackLayer;
        /// <summary>
        /// Group information in the order the groups were added to the tree; each StatesNode stores
        /// its index here so a double-click can find FromTime.
        /// </summary>
        private readonly List<StatesInformation> _statesInformation = new List<StatesInformation>();
        /// <summary>
        /// IsBusy on this worker is what makes a second LoadIntervalAsync during a load a no-op.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Loaded once and swapped on buttonPlay to show the play or pause state.
        /// </summary>
        private static readonly Bitmap _playImage = Dalrilin.Properties.Resources.play;
        private static readonly Bitmap _pauseImage = Dalrilin.Properties.Resources.pause;

        #endregion

        #region Конструктор

        public FormTrack(MainForm formMain,
            IUiAggregateService uiAggregateService,
            IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService,
            Equipment equipment)
        {
            _trackSettings = DalrilinApplicationContext.Instance.SingleTrackFormSettings;

            _formMain = formMain;
            _equipment = equipment;

            // mapControlManager must exist before the layers and tools below are added to it.
            InitializeComponent();

            // Geofence visibility starts from the application setting and is written back to it
            // through geozoneLayer_EnabledChanged.
            var geozoneLayer = new GeofenceLayer("Геозоны", DalrilinApplicationContext.Instance.ShowGeozoneLayer, uiAggregateService);
            geozoneLayer.EnabledChanged += geozoneLayer_EnabledChanged;
            mapControlManager.AddLayer(geozoneLayer);

            _trackLayer = new EquipmentTrackLayer("Трек", equipment.Id, Color.FromArgb(0, 200, 0), reportHandlerAggregateService);
            mapControlManager.AddLayer(_trackLayer);
            _trackLayer.PropertyChanged += _trackLayer_PropertyChanged;

            // The pan tool gets both layers and raises InformationPointClicked, which seeks
            // playback to the clicked point's time.
            _panTool = new TrackPanTool(uiAggregateService, reportDispatcher, reportHandlerAggregateService, formMain, _trackLayer, geozoneLayer);
            _panTool.InformationPointClicked += _panTool_InformationPointClicked;
            _zoomTool = new ZoomTool();
            // Only the geofence layer is editable through the select and drawing tools.
            _selectTool = new SelectTool(uiAggregateService, new List<EditableLayer>() { geozoneLayer });
            _circleTool = new CircleTool(uiAggregateService, geozoneLayer);
            _polygonTool = new PolygonTool(uiAggregateService, geozoneLayer);
            _polylineTool = new PolylineTool(uiAggregateService, geozoneLayer);
            _areaTool = new AreaTool();
            _distanceTool = new DistanceTool();
            _routingTool = new RoutingTool(uiAggregateService);

            mapControlManager.AddTool(_panTool);
            mapControlManager.AddTool(_zoomTool);
            mapControlManager.AddTool(_selectTool);
            mapControlManager.AddTool(_circleTool);
            mapControlManager.AddTool(_polygonTool);
            mapControlManager.AddTool(_polylineTool);
            mapControlManager.AddTool(_areaTool);
            mapControlManager.AddTool(_distanceTool);
            mapControlManager.AddTool(_routingTool);
            mapControlManager.MapType = MapTypes.OSM;
            // Setting Tool also installs the pan tool into mapControlManager.
            Tool = MapTools.Pan;

            // Слой перерисовывает карту при смене флагов, поэтому они ставятся, когда карта создана
            _trackLayer.ShowStopPoints = true;
            _trackLayer.ShowGPSPoints = true;
            _trackLayer.ShowPowerSupplyPoints = true;

            TabText = Text = "Трек " + equipment.Label;

            // DoWork runs on a worker thread; RunWorkerCompleted runs back on the UI thread, where
            // the handler touches controls.
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        #endregion

        #region Форма

        private void FormTrack_Shown(object sender, EventArgs e)
        {
            // Fits the map to the track when data is loaded; with null bounds nothing changes.
            ZoomToDefault();

            // A stored index past the end of the speed list is clamped to the last item; for
            // example, 12 with 10 items gives 9, which is "1x".
            domainUpDownPlaySpeed.SelectedIndex = _trackSettings.PlaySpeed < domainUpDownPlaySpeed.Items.Count ? _trackSettings.PlaySpeed : domainUpDownPlaySpeed.Items.Count - 1;
            buttonShowMarkers.Checked = _trackSettings.ShowInformationPoints;
        }

        private void FormTrack_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Если графический инструмент был закрыт, то закончить обработку, если она выполняется.
            mapControlManager.Tool.Exit();

            // Unsaved changes in editable layers such as geofences are saved only when the user
            // closed the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                //Если существует слой с несохраненными изменениями
                mapControlManager.Layers.OfType<EditableLayer>()
                    .Where(l => l.HasChanges).ToList()
                    .ForEach(l => l.Save());
            }

            // The speed is stored as an index into the item list, which is why FormTrack_Shown
            // clamps it.
            _trackSettings.PlaySpeed = domainUpDownPlaySpeed.SelectedIndex;
            _trackSettings.ShowInformationPoints = buttonShowMarkers.Checked;
        }

        #endregion

        #region Загрузка данных трека

        /// <summary>
        /// Запуск загрузки данных трека за заданный период
        /// </summary>
        /// <param name="from">Начало периода</param>
        /// <param name="till">Окончание периода</param>
        /// <param name="seekTime">Время выставления в контроле трека</param>
        public void LoadIntervalAsync(DateTime from, DateTime till, DateTime? seekTime = default(DateTime?))
        {
            // A request made while a load is running is ignored, not queued.
            if (_backgroundWorker.IsBusy)
            {
                return;
            }

            _from = from;
            // A period that ends in the future is cut to the current time, which also shortens the
            // trackbar range.
            _till = till > DateTime.Now ? DateTime.Now : till;
            _seekTime = seekTime;

            // Incremented here and decremented in RunWorkerCompleted on both success and error;
            // the form is disabled for the same span.
            _formMain.NumberOfQueries++;
            Enabled = false;

            _backgroundWorker.RunWorkerAsync();
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; an exception here reaches RunWorkerCompleted as e.Error.
            _trackLayer.LoadInterval(_from, _till);
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _formMain.NumberOfQueries--;
            Enabled = true;

            if (e.Error != null)
            {
                MessageBox.Show("Произошла ошибка при запросе данных трека с сервера:\n" + e.Error, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing here means the form is never docked.
                Close();
            }
            else
            {
                //Если данные не были найдены, то вывести сообщение об этом
                if (_trackLayer.Bounds.IsNull)
                {
                    MessageBox.Show("Нет данных за запрашиваемый период\n", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Null bounds mean the layer got no locations for the period; the form is
                    // closed instead of shown.
                    Close();
                }
                else
                {
                    // One trackbar step per second of the period; for example, 10:00 to 12:30
                    // gives 9000.
                    var maximum = (int)(_till - _from).TotalSeconds;
                    if (trackBarTime.Maximum != maximum)
                        trackBarTime.Maximum = maximum;

                    if (_seekTime.HasValue)
                    {
                        // Without a seek time the trackbar keeps its value, which on a first load
                        // is 0, the period start.
                        trackBarTime.Value = (int)(_seekTime.Value - _from).TotalSeconds;
                    }

                    FillStates();
                    FillPoints();

                    // The form is docked only once data is present; the first Show raises Shown,
                    // which fits the map to the track.
                    Show(_formMain.DockPanel);
                }
            }
        }

        /// <summary>
        /// Заполнение дерева состояний: группа состояний по каждому виду, внутри — сами состояния
        /// </summary>
        private void FillStates()
        {
            // A new model replaces the old one on each load, and _statesInformation is cleared
            // with it so StatesNode ids start at 0 again.
            var model = new TreeModel();
            _statesInformation.Clear();
            // Four categories in this fixed order become the top-level nodes, each with its groups
            // below.
            foreach (var (text, states) in new[]
            {
                ("Движение", _trackLayer.MotionStates),
                ("Связь", _trackLayer.ConnectionStates),
                ("Навигация", _trackLayer.GPSStates),
                ("Питание", _trackLayer.PowerSupplyStates)
            })
            {
                var category = new Node(text);
                foreach (var information in states)
                {
                    // The group is labelled with its first state's text, so each group must hold
                    // at least one state; its id is the index the information gets a few steps
                    // later.
                    var statesNode = new StatesNode(_statesInformation.Count, information.States.First().Text, information.FromTime, information.ToTime, information.Duration, information.Complete);
                    information.States.ForEach(s => statesNode.Nodes.Add(new StateNode(s)));
                    category.Nodes.Add(statesNode);
                    _statesInformation.Add(information);
                }
                model.Nodes.Add(category);
            }
            treeViewStates.Model = model;
        }

        private void FillPoints()
        {
            // Grid numbers start at 1, so location index 0 is shown as point 1;
            // _trackLayer_PropertyChanged also calls this when the layer's Locations change.
            dataGridViewPoints.DataSource = _trackLayer.Locations
                .Select(l => new TrackPoint(l.Index + 1, l.Time, l.Location, l.Speed, l.Direction, l.Race, l.Satellite))
                .ToList();
        }

        #endregion

        #region ICommonForm

        [Browsable(false)]
        public MapTools Tool
        {
            get { return _tool; }
            // A value outside the listed cases is stored but leaves the map's current tool
            // unchanged.
            set
            {
                _tool = value;
                switch (_tool)
                {
                    case MapTools.Pan:
                        mapControlManager.Tool = _panTool;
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
                    default:
                        break;
                }
            }
        }

        [Browsable(false)]
        public int MapScale
        {
            get { return mapControlManager.MapScale; }
            set { mapControlManager.MapScale = value; }
        }

        [Browsable(false)]
        public List<ILayerBase> Layers
        {
            get { return mapControlManager.Layers; }
        }

        public void ZoomIn()
        {
            mapControlManager.ZoomIn();
        }

        public void ZoomOut()
        {
            mapControlManager.ZoomOut();
        }

        public void ZoomToDefault()
        {
            var envelope = _trackLayer.Bounds;
            if (!envelope.IsNull)
            {
                // Zero area means all points share a latitude or a longitude; the map is then
                // centred on the envelope centre with 1000 passed as the size.
                if (envelope.Area == 0)
                {
                    mapControlManager.SetNewArea(new NetTopologySuite.Geometries.Point(envelope.Centre), 1000);
                }
                else
                {
                    envelope.Zoom(110);
                    mapControlManager.SetNewArea(envelope);
                }
            }
        }

        public void ZoomToEnvelope(NetTopologySuite.Geometries.Envelope envelope)
        {
            envelope.Zoom(110);
            mapControlManager.SetNewArea(envelope);
        }

        #endregion

        #region IMapForm

        public MapTypes MapType
        {
            get { return mapControlManager.MapType; }
            set { mapControlManager.MapType = value; }
        }

        public IMapControl ActiveMap
        {
            get { return mapControlManager.ActiveMapControl; }
        }

        #endregion

        #region Карта

        private void mapControlManager_Click(object sender, EventArgs e)
        {
            // A click on the map brings this form forward and gives the map control the input
            // focus.
            Activate();
            ((Control)mapControlManager).Focus();
            ((Control)mapControlManager).Select();
        }

        private void mapControlManager_MapScaleChanged(object sender, ScaleChangedEventArgs e)
        {
            // Only the active document writes to the main form's status fields, so several open
            // track forms do not overwrite each other's values.
            if (_formMain.DockPanel.ActiveDocument != this)
                return;

            _formMain.UpdateZoomValue(e.Zoom);
        }

        private void mapControlManager_MouseLocationChanged(object sender, MouseLocationChangedEventArgs e)
        {
            if (_formMain.DockPanel.ActiveDocument != this)
                return;

            _formMain.UpdateMouseLocation(e.Location);
        }

        private void geozoneLayer_EnabledChanged(object sender, EventArgs e)
        {
            LayerBase layer = sender as LayerBase;
            if (layer != null)
            {
                // Stored application-wide, so track forms created later start with the same
                // geofence visibility.
                DalrilinApplicationContext.Instance.ShowGeozoneLayer = layer.Enabled;
            }
        }

        #endregion

        #region Работа с трекблоком

        private void Seek(DateTime time)
        {
            // Время за пределами периода приводится к краям трекбара
            var delta = (int)(time - _from).TotalSeconds;
            // For example, with Maximum 9000, a time two hours before _from gives -7200 and is
            // clamped to 0.
            trackBarTime.Value = Math.Max(trackBarTime.Minimum, Math.Min(trackBarTime.Maximum, delta));
        }

        /// <summary>
        /// Resets the Tag to "Play", which buttonPlay_Click reads to decide between starting and
        /// stopping.
        /// </summary>
        private void StopPlay()
        {
            timerTrack.Stop();
            buttonPlay.Image = _playImage;
            buttonPlay.Tag = "Play";
        }

        private void buttonFirst_Click(object sender, EventArgs e)
        {
            StopPlay();
            // Setting Value raises ValueChanged, which moves the layer's current time; every seek
            // in this form works the same way.
            trackBarTime.Value = 0;
        }

        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            StopPlay();
            // At index 0 there is no earlier location, so nothing happens.
            if (_trackLayer.CurrentLocationIndex > 0)
            {
                Seek(_trackLayer.Locations[_trackLayer.CurrentLocationIndex - 1].Time);
            }
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            if (buttonPlay.Tag.ToString() == "Play")
            {
                buttonPlay.Image = _pauseImage;
                buttonPlay.Tag = "Pause";

                // Starting from the end rewinds to the start first; otherwise the next tick would
                // stop playback at once.
                if (trackBarTime.Value == trackBarTime.Maximum)
                {
                    trackBarTime.Value = 0;
                }

                timerTrack.Start();
            }
            else
            {
                StopPlay();
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            StopPlay();
            // -1 means the layer has no current location; at the last index there is no next one.
            if (_trackLayer.CurrentLocationIndex != -1 && _trackLayer.CurrentLocationIndex < _trackLayer.Locations.Count - 1)
            {
                Seek(_trackLayer.Locations[_trackLayer.CurrentLocationIndex + 1].Time);
            }
        }

        private void buttonLast_Click(object sender, EventArgs e)
        {
            StopPlay();
            trackBarTime.Value = trackBarTime.Maximum;
        }

        private void timerTrack_Tick(object sender, EventArgs e)
        {
            // "60x": за секунду воспроизводится 60 секунд трека
            int speed = Int32.Parse(domainUpDownPlaySpeed.SelectedItem.ToString().Remove(domainUpDownPlaySpeed.SelectedItem.ToString().Length - 1));
            // speed is the selected item with its trailing x removed; for example, "300x" gives
            // 300, so each 1000 ms tick adds 300 s to the layer's current time.
            var time = _trackLayer.CurrentTime.AddMilliseconds(speed * 1000);
            var delta = (int)(time - _from).TotalSeconds;
            // For example, Maximum 9000, current position 8950 s and speed 90 give 9040; the bar
            // is pinned to 9000, and buttonPlay_Click runs StopPlay because Tag is "Pause".
            if (delta >= trackBarTime.Maximum)
            {
                trackBarTime.Value = trackBarTime.Maximum;
                buttonPlay_Click(this, EventArgs.Empty);
            }
            else
            {
                // The next step starts from the layer's CurrentTime, which this assignment updates
                // through ValueChanged.
                trackBarTime.Value = delta;
            }
        }

        private void trackBarTime_ValueChanged(object sender, EventArgs e)
        {
            // Value 3600 with _from at 10:00 sets CurrentTime to 11:00.
            var time = _from.AddSeconds(trackBarTime.Value);
            _trackLayer.CurrentTime = time;
            labelTime.Text = time.ToString("dd.MM.yyyy HH:mm:ss");
        }

        private void _panTool_InformationPointClicked(object sender, TrackPanTool.InformationPointClickedEventArgs e)
        {
            Seek(e.Point.Time);
        }

        private void _trackLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property change of the layer is ignored.
            if (e.PropertyName == nameof(TrackLayerEx.Locations))
                FillPoints();
        }

        private void buttonShowMarkers_CheckedChanged(object sender, EventArgs e)
        {
            // Only the layer's display flag changes here; the stored setting is written on
            // FormClosed.
            _trackLayer.ShowInformationPoints = buttonShowMarkers.Checked;
        }

        #endregion

        #region Состояния и точки трека

        private void treeViewStates_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            // A state row seeks to that state's time and a group row to its FromTime through the
            // id set in FillStates; category rows match neither case.
            switch (e.Node?.Tag)
            {
                case StateNode stateNode:
                    Seek(stateNode.State.Time);
                    break;
                case StatesNode statesNode:
                    Seek(_statesInformation[statesNode.Id].FromTime);
                    break;
            }
        }

        private void dataGridViewPoints_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The header row has index -1 and is skipped, as is any row not bound to a TrackPoint.
            if (e.RowIndex >= 0 && dataGridViewPoints.Rows[e.RowIndex].DataBoundItem is TrackPoint point)
            {
                Seek(point.Time);
            }
        }

        #endregion

        #region Дизайнер

        /// <summary>
        /// Owns timerTrack, which is disposed through it in Dispose.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer;
        private TabControl tabControl;
        private TabPage tabPageStates;
        private TabPage tabPagePoints;
        private TreeViewAdv treeViewStates;
        private TreeColumn treeColumnState;
        private TreeColumn treeColumnTime;
        private TreeColumn treeColumnToTime;
        private TreeColumn treeColumnDuration;
        private NodeTextBox nodeTextBoxState;
        private NodeTextBox nodeTextBoxTime;
        private NodeTextBox nodeTextBoxToTime;
        private NodeTextBox nodeTextBoxDuration;
        private DataGridView dataGridViewPoints;
        private MapControlManager mapControlManager;
        private TableLayoutPanel tableLayoutPanelPlay;
        private SplitButton buttonFirst;
        private SplitButton buttonPrevious;
        private SplitButton buttonPlay;
        private SplitButton buttonNext;
        private SplitButton buttonLast;
        private TrackBar trackBarTime;
        private Label labelTime;
        private DomainUpDown domainUpDownPlaySpeed;
        private SplitButton buttonShowMarkers;
        private Timer timerTrack;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageStates = new System.Windows.Forms.TabPage();
            this.tabPagePoints = new System.Windows.Forms.TabPage();
            this.treeViewStates = new Aga.Controls.Tree.TreeViewAdv();
            this.treeColumnState = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnTime = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnToTime = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnDuration = new Aga.Controls.Tree.TreeColumn();
            this.nodeTextBoxState = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxTime = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxToTime = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBoxDuration = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.dataGridViewPoints = new System.Windows.Forms.DataGridView();
            this.mapControlManager = new Dalrilin.GIS.Controls.MapControlManager();
            this.tableLayoutPanelPlay = new System.Windows.Forms.TableLayoutPanel();
            this.buttonFirst = new Dalrilin.UI.Controls.SplitButton();
            this.buttonPrevious = new Dalrilin.UI.Controls.SplitButton();
            this.buttonPlay = new Dalrilin.UI.Controls.SplitButton();
            this.buttonNext = new Dalrilin.UI.Controls.SplitButton();
            this.buttonLast = new Dalrilin.UI.Controls.SplitButton();
            this.trackBarTime = new System.Windows.Forms.TrackBar();
            this.labelTime = new System.Windows.Forms.Label();
            this.domainUpDownPlaySpeed = new System.Windows.Forms.DomainUpDown();
            this.buttonShowMarkers = new Dalrilin.UI.Controls.SplitButton();
            this.timerTrack = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.tabControl);
            this.splitContainer.Panel2.Controls.Add(this.mapControlManager);
            this.splitContainer.Panel2.Controls.Add(this.tableLayoutPanelPlay);
            this.splitContainer.Size = new System.Drawing.Size(1200, 700);
            this.splitContainer.SplitterDistance = 360;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageStates);
            this.tabControl.Controls.Add(this.tabPagePoints);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabPageStates.Controls.Add(this.treeViewStates);
            this.tabPageStates.Name = "tabPageStates";
            this.tabPageStates.Text = "Состояния";
            this.tabPagePoints.Controls.Add(this.dataGridViewPoints);
            this.tabPagePoints.Name = "tabPagePoints";
            this.tabPagePoints.Text = "Точки трека";
            // 
            // treeViewStates
            // 
            this.treeColumnState.Header = "Состояние";
            this.treeColumnState.Width = 150;
            this.treeColumnTime.Header = "Начало";
            this.treeColumnTime.Width = 200;
            this.treeColumnToTime.Header = "Окончание";
            this.treeColumnToTime.Width = 200;
            this.treeColumnDuration.Header = "Длительность";
            this.treeColumnDuration.Width = 90;
            this.treeViewStates.Columns.Add(this.treeColumnState);
            this.treeViewStates.Columns.Add(this.treeColumnTime);
            this.treeViewStates.Columns.Add(this.treeColumnToTime);
            this.treeViewStates.Columns.Add(this.treeColumnDuration);
            this.nodeTextBoxState.DataPropertyName = "Text";
            this.nodeTextBoxState.ParentColumn = this.treeColumnState;
            this.nodeTextBoxTime.DataPropertyName = "Time";
            this.nodeTextBoxTime.ParentColumn = this.treeColumnTime;
            this.nodeTextBoxToTime.DataPropertyName = "ToTime";
            this.nodeTextBoxToTime.ParentColumn = this.treeColumnToTime;
            this.nodeTextBoxDuration.DataPropertyName = "Duration";
            this.nodeTextBoxDuration.ParentColumn = this.treeColumnDuration;
            this.treeViewStates.NodeControls.Add(this.nodeTextBoxState);
            this.treeViewStates.NodeControls.Add(this.nodeTextBoxTime);
            this.treeViewStates.NodeControls.Add(this.nodeTextBoxToTime);
            this.treeViewStates.NodeControls.Add(this.nodeTextBoxDuration);
            this.treeViewStates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewStates.FullRowSelect = true;
            this.treeViewStates.Name = "treeViewStates";
            this.treeViewStates.UseColumns = true;
            this.treeViewStates.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.treeViewStates_NodeMouseDoubleClick);
            // 
            // dataGridViewPoints
            // 
            this.dataGridViewPoints.AllowUserToAddRows = false;
            this.dataGridViewPoints.AllowUserToDeleteRows = false;
            this.dataGridViewPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewPoints.Name = "dataGridViewPoints";
            this.dataGridViewPoints.ReadOnly = true;
            this.dataGridViewPoints.RowHeadersVisible = false;
            this.dataGridViewPoints.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPoints.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPoints_CellDoubleClick);
            // 
            // mapControlManager
            // 
            this.mapControlManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapControlManager.Name = "mapControlManager";
            this.mapControlManager.Click += new System.EventHandler(this.mapControlManager_Click);
            this.mapControlManager.MapScaleChanged += new System.EventHandler<Dalrilin.GIS.Controls.ScaleChangedEventArgs>(this.mapControlManager_MapScaleChanged);
            this.mapControlManager.MouseLocationChanged += new System.EventHandler<Dalrilin.GIS.Controls.MouseLocationChangedEventArgs>(this.mapControlManager_MouseLocationChanged);
            // 
            // tableLayoutPanelPlay
            // 
            this.tableLayoutPanelPlay.ColumnCount = 9;
            for (int i = 0; i < 5; i++)
                this.tableLayoutPanelPlay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelPlay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPlay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableLayoutPanelPlay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelPlay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelPlay.Controls.Add(this.buttonFirst, 0, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.buttonPrevious, 1, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.buttonPlay, 2, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.buttonNext, 3, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.buttonLast, 4, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.trackBarTime, 5, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.labelTime, 6, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.domainUpDownPlaySpeed, 7, 0);
            this.tableLayoutPanelPlay.Controls.Add(this.buttonShowMarkers, 8, 0);
            this.tableLayoutPanelPlay.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelPlay.Name = "tableLayoutPanelPlay";
            this.tableLayoutPanelPlay.RowCount = 1;
            this.tableLayoutPanelPlay.Size = new System.Drawing.Size(800, 32);
            // 
            // кнопки воспроизведения
            // 
            foreach (var button in new[] { this.buttonFirst, this.buttonPrevious, this.buttonPlay, this.buttonNext, this.buttonLast })
            {
                button.Anchor = System.Windows.Forms.AnchorStyles.None;
                button.CheckOnClick = false;
                button.ShowDropDown = false;
                button.Size = new System.Drawing.Size(30, 23);
            }
            this.buttonFirst.Image = global::Dalrilin.Properties.Resources.first_record;
            this.buttonFirst.Name = "buttonFirst";
            this.buttonFirst.Click += new System.EventHandler(this.buttonFirst_Click);
            this.buttonPrevious.Image = global::Dalrilin.Properties.Resources.prev_point;
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            this.buttonPlay.Image = global::Dalrilin.Properties.Resources.play;
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Tag = "Play";
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            this.buttonNext.Image = global::Dalrilin.Properties.Resources.next_point;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            this.buttonLast.Image = global::Dalrilin.Properties.Resources.last_record;
            this.buttonLast.Name = "buttonLast";
            this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
            // 
            // trackBarTime
            // 
            this.trackBarTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarTime.Name = "trackBarTime";
            this.trackBarTime.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarTime.ValueChanged += new System.EventHandler(this.trackBarTime_ValueChanged);
            // 
            // labelTime
            // 
            this.labelTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelTime.AutoSize = true;
            this.labelTime.Name = "labelTime";
            // 
            // domainUpDownPlaySpeed
            // 
            this.domainUpDownPlaySpeed.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.domainUpDownPlaySpeed.Items.Add("900x");
            this.domainUpDownPlaySpeed.Items.Add("300x");
            this.domainUpDownPlaySpeed.Items.Add("120x");
            this.domainUpDownPlaySpeed.Items.Add("90x");
            this.domainUpDownPlaySpeed.Items.Add("60x");
            this.domainUpDownPlaySpeed.Items.Add("30x");
            this.domainUpDownPlaySpeed.Items.Add("10x");
            this.domainUpDownPlaySpeed.Items.Add("6x");
            this.domainUpDownPlaySpeed.Items.Add("3x");
            this.domainUpDownPlaySpeed.Items.Add("1x");
            this.domainUpDownPlaySpeed.Name = "domainUpDownPlaySpeed";
            this.domainUpDownPlaySpeed.ReadOnly = true;
            this.domainUpDownPlaySpeed.Size = new System.Drawing.Size(54, 20);
            // 
            // buttonShowMarkers
            // 
            this.buttonShowMarkers.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonShowMarkers.Image = global::Dalrilin.Properties.Resources.information16x16;
            this.buttonShowMarkers.Name = "buttonShowMarkers";
            this.buttonShowMarkers.ShowDropDown = false;
            this.buttonShowMarkers.Size = new System.Drawing.Size(30, 23);
            this.buttonShowMarkers.CheckedChanged += new System.EventHandler(this.buttonShowMarkers_CheckedChanged);
            // 
            // timerTrack
            // 
            this.timerTrack.Interval = 1000;
            this.timerTrack.Tick += new System.EventHandler(this.timerTrack_Tick);
            // 
            // FormTrack
            // 
            this.ClientSize = new System.Drawing.Size(1200, 700);
            this.Controls.Add(this.splitContainer);
            this.Name = "FormTrack";
            this.Shown += new System.EventHandler(this.FormTrack_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormTrack_FormClosed);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also frees timerTrack.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
