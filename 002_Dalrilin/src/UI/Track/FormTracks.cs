/*
 * Shows the tracks of several equipment items on one docked map and replays them over a chosen
 * time interval. The constructor builds a geozone layer, one colored track layer per equipment
 * item it finds, and the map tools. LoadIntervalAsync loads every track layer in parallel on a
 * BackgroundWorker; on completion the slider range is set and the form is docked, or the form is
 * closed on an error or when there is no data. The slider value is seconds after _from, and a
 * debounced timer pushes it into every track layer's CurrentTime. A one-second playback timer
 * advances the slider, and closing saves edited layers and the play speed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IEnvelope = NetTopologySuite.Geometries.Envelope;
using NetTopologySuite.Geometries;
using Dalrilin.Domain.Model;
using Dalrilin.GIS;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Layers.Track;
using Dalrilin.GIS.Tools;
using Dalrilin.Options;
using Dalrilin.UI.MainView;
using WeifenLuo.WinFormsUI.Docking;

namespace Dalrilin.UI.Track
{
    public class FormTracks : DockFormBase, IMapForm
    {
        private readonly MainForm _formMain;

        /// <summary>
        /// Shared settings object from the application context; PlaySpeed is read in the Shown
        /// handler and written back on close.
        /// </summary>
        private TrackSettings _trackFormSettings;

        /// <summary>
        /// Last selection made through the Tool setter, kept even when the setter's switch has no
        /// matching case.
        /// </summary>
        private MapTools _tool;

        private readonly TracksPanTool _panTool;

        private readonly ZoomTool _zoomTool;

        private readonly AreaTool _areaTool;

        private readonly DistanceTool _distanceTool;

        private readonly RoutingTool _routingTool;

        private readonly SelectTool _selectTool;

        private readonly CircleTool _circleTool;

        private readonly PolygonTool _polygonTool;

        private readonly PolylineTool _polylineTool;

        /// <summary>
        /// Start of the loaded interval; the slider value is counted in seconds from this moment.
        /// </summary>
        private DateTime _from;

        /// <summary>
        /// End of the loaded interval, clipped to the current time in LoadIntervalAsync.
        /// </summary>
        private DateTime _till;

        // Важно, используем BackgroundWorker, потому что Task помечается как background thread,
        // а этот тред должен дождаться конца загрузки треков и после этого обработать их в методе _backgroundWorker_RunWorkerCompleted
        // Но при закрытии треков Task продолжает работать, BackgroundWorker треды после выполнения метода сразу exit
        private readonly BackgroundWorker _backgroundWorker;

        /// <summary>
        /// One-shot debounce timer for slider changes; its callback runs on a thread-pool thread.
        /// </summary>
        private readonly System.Threading.Timer _delayTimer;

        /// <summary>
        /// Upper bound on how many track layers load at the same time in _backgroundWorker_DoWork.
        /// </summary>
        private const int DegreeOfParallelism = 4;

        /// <summary>
        /// Static, so all open track forms share one bitmap for each play-button state.
        /// </summary>
        private static Bitmap _playImage = Dalrilin.Properties.Resources.play;

        private static Bitmap _pauseImage = Dalrilin.Properties.Resources.pause;

        public FormTracks(MainForm formMain, IUiAggregateService uiAggregateService, string name, long[] itemIds)
        {
            _trackFormSettings = DalrilinApplicationContext.Instance.SingleTrackFormSettings;
            _formMain = formMain;

            InitializeComponent();

            var geozoneLayer = new GeofenceLayer("Геозоны", DalrilinApplicationContext.Instance.ShowGeozoneLayer, uiAggregateService);
            geozoneLayer.EnabledChanged += geozoneLayer_EnabledChanged;
            mapControlManager.AddLayer(geozoneLayer);

            // One distinct color is drawn for each requested id, so colors.Length equals
            // itemIds.Length.
            var colors = GetUniqueRandomColor(itemIds.Length);
            var tracks = new List<TrackLayer>();
            // Ids not found in the repository are dropped, and the rest are ordered by Label
            // descending. Index is taken after filtering, so it runs 0..n-1 with no gaps and
            // always fits into colors.
            var sortedEquipment = itemIds
                .Select(id => uiAggregateService.EquipmentUnitOfWork.EquipmentRepository.GetById(id))
                .Where(v => v != null)
                .OrderByDescending(v => v.Label)
                .Take(colors.Length)
                .Select((Value, Index) => new { Value, Index });
            foreach (var item in sortedEquipment)
            {
                var track = new TrackLayer("Трек " + item.Value.Label, item.Value, colors[item.Index], (uint) item.Index);
                tracks.Add(track);
                mapControlManager.AddLayer(track);
                // Each layer's PropertyChanged drives trackLayer_PropertyChanged, which keeps
                // moving tracks in view.
                track.PropertyChanged += trackLayer_PropertyChanged;
            }

            _panTool = new TracksPanTool(uiAggregateService, geozoneLayer, tracks);
            _zoomTool = new ZoomTool();
            // Only the geozone layer is passed as editable, so the select tool does not touch
            // track layers.
            _selectTool = new SelectTool(uiAggregateService, new List<EditableLayer> {geozoneLayer});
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

            mapControlManager.MapType = MapTypes.Google;
            // Goes through the Tool setter so that both _tool and mapControlManager.Tool are set.
            Tool = MapTools.Pan;
            string title = name ?? "Треки";
            Text = title;
            TabText = title;

            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            
            // Created with no due time, so it does not fire until trackBarTime_ValueChanged calls
            // Change.
            _delayTimer = new System.Threading.Timer(state =>
            {
                UpdateLayers();
            });
        }

        private void UpdateLayers()
        {
            // The timer callback arrives off the UI thread, so the work is re-posted to the UI
            // thread before any control is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(UpdateLayers));
                return;
            }
            mapControlManager.Layers.OfType<TrackLayer>().ToList().ForEach(l =>
            {
                // Example: _from 10:00:00 and slider value 90 give a CurrentTime of 10:01:30 on
                // every track layer.
                l.CurrentTime = _from.AddSeconds(trackBarTime.Value);
            });
            mapControlManager.ActiveMapControl?.Refresh();
        }

        public void LoadIntervalAsync(DateTime from, DateTime till)
        {
            // A call made while a load is running is dropped, and its interval is not stored.
            if (_backgroundWorker.IsBusy)
            {
                return;
            }
            _from = from;
            _till = till > DateTime.Now ? DateTime.Now : till;

            // Paired with the decrement in _backgroundWorker_RunWorkerCompleted, which runs on
            // success, error and empty results alike.
            _formMain.NumberOfQueries++;
            // Keeps the user away from the form while the worker reads _from and _till and fills
            // the layers.
            Enabled = false;
            _backgroundWorker.RunWorkerAsync();
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. An exception from any layer's LoadInterval ends DoWork
            // and reaches the completion handler as e.Error.
            mapControlManager.Layers.OfType<TrackLayer>().AsParallel()
                .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                .WithDegreeOfParallelism(DegreeOfParallelism)
                .ForAll(trackLayer => trackLayer.LoadInterval(_from, _till));
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Done before the early returns below so that the main form's query counter stays
            // balanced.
            _formMain.NumberOfQueries--;
            Enabled = true;
            if (e.Error != null)
            {
                MessageBox.Show("Произошла ошибка при запросе треков с сервера.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            // Union of all track-layer bounds; it stays a null envelope when no layer has any
            // geometry.
            var bounds = new Envelope();
            mapControlManager.Layers.OfType<TrackLayerBase>().ToList().ForEach(l => bounds.ExpandToInclude(l.Bounds));
            if (bounds.IsNull)
            {
                MessageBox.Show($"Нет данных за запрашиваемый период\n", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
                return;
            }

            // Slider range in whole seconds: a two-hour interval gives a Maximum of 7200.
            trackBarTime.Maximum = (int)(_till - _from).TotalSeconds;
            // The form joins the dock panel only here, after a successful and non-empty load.
            Show(_formMain.DockPanel);
        }

        private void FormTracks_Shown(object sender, EventArgs e)
        {
            // PlaySpeed is an index into the speed list (0 is "120x", 7 is "1x").
            domainUpDownPlaySpeed.SelectedIndex = _trackFormSettings.PlaySpeed;
            ZoomToDefault();
        }

        private void FormTracks_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Lets the active tool finish before layers are saved.
            mapControlManager.Tool.Exit();
            // Edited geozones are saved only when the user closes the form, not on other close
            // reasons.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                mapControlManager.Layers.OfType<EditableLayer>().Where(l => l.HasChanges).ToList().ForEach(l => l.Save());
            }
            _trackFormSettings.PlaySpeed = domainUpDownPlaySpeed.SelectedIndex;
        }

        [Browsable(false)]
        public MapTools Tool
        {
            get { return _tool; }
            set
            {
                _tool = value;
                // MapTools values without a case leave the map on its previous tool.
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
        public List<ILayerBase> Layers => mapControlManager.Layers;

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
            // Only TrackLayer bounds are used, so geozones do not affect the default view.
            var bounds = new Envelope();
            mapControlManager.Layers.OfType<TrackLayer>().ToList().ForEach(l => bounds.ExpandToInclude(l.Bounds));
            if (bounds.IsNull)
            {
                return;
            }
            // A zero-area envelope (one point, or points lying on one horizontal or vertical line)
            // cannot be fitted directly, so the view is centred on it with 1000 passed to
            // SetNewArea.
            if (bounds.Area == 0)
            {
                mapControlManager.SetNewArea(new NetTopologySuite.Geometries.Point(bounds.Centre), 1000);
            }
            else
            {
                ((IEnvelope) bounds).Zoom(110);
                mapControlManager.SetNewArea(bounds);
            }
        }

        public void ZoomToEnvelope(Envelope envelope)
        {
            ((IEnvelope) envelope).Zoom(110);
            mapControlManager.SetNewArea(envelope);
        }

        public MapTypes MapType
        {
            get { return mapControlManager.MapType; }
            set { mapControlManager.MapType = value; }
        }

        public IMapControl ActiveMap => mapControlManager.ActiveMapControl;

        private void mapControlManager_Click(object sender, EventArgs e)
        {
            // Activating the document and focusing the map lets keyboard and mouse-wheel input
            // reach the map after a click.
            Activate();
            mapControlManager.Focus();
            mapControlManager.Select();
        }

        private void mapControlManager_MapScaleChanged(object sender, ScaleChangedEventArgs e)
        {
            // Only the active document updates the main form's zoom display, so a background track
            // form does not overwrite it.
            if (_formMain.DockPanel.ActiveDocument != this)
            {
                return;
            }
            _formMain.UpdateZoomValue(e.Zoom);
        }

        private void mapControlManager_MouseLocationChanged(object sender, MouseLocationChangedEventArgs e)
        {
            // Same active-document check as for the zoom value, applied to the cursor position
            // shown on the main form.
            if (_formMain.DockPanel.ActiveDocument != this)
            {
                return;
            }
            _formMain.UpdateMouseLocation(e.Location);
        }

        private void geozoneLayer_EnabledChanged(object sender, EventArgs e)
        {
            var layer = sender as LayerBase;
            if (layer != null)
            {
                // Stores the visibility globally; new track forms read it when they create their
                // geozone layer.
                DalrilinApplicationContext.Instance.ShowGeozoneLayer = layer.Enabled;
            }
        }

        private void trackBarTime_ValueChanged(object sender, EventArgs e)
        {
            // Restarts the one-shot timer on every change, with period -1 so it does not repeat.
            // While the slider is dragged only the last value is applied, 500 ms after it stops
            // moving, and each playback tick also goes through this delay.
            _delayTimer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(-1));
        }

        private void trackLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var trackLayer = sender as TrackLayer;
            // Reacts only when a layer's current location index changes; other property changes
            // are ignored.
            if (trackLayer != null && e.PropertyName == nameof(TrackLayer.CurrentLocationIndex))
            {
                var bounds = new Envelope();
                mapControlManager.Layers.OfType<TrackLayer>().ToList().ForEach(l => bounds.ExpandToInclude(l.Bounds));
                // The view changes only when the union of track bounds no longer fits inside the
                // visible envelope, so the map is not re-zoomed on every step.
                if (!bounds.IsNull && !mapControlManager.ActiveMapControl.Envelope.Covers(bounds))
                {
                    if (bounds.Area == 0)
                    {
                        mapControlManager.SetNewArea(new NetTopologySuite.Geometries.Point(bounds.Centre), 1000);
                    }
                    else
                    {
                        ((IEnvelope) bounds).Zoom(110);
                        mapControlManager.SetNewArea(bounds);
                    }
                }
            }
        }

        #region Проигрывание трека

        private void buttonFirst_Click(object sender, EventArgs e)
        {
            // Stops playback and puts the button back in its Play state before jumping to the
            // start of the slider.
            timerTrack.Stop();

            buttonPlay.Image = _playImage;
            buttonPlay.Tag = "Play";
            trackBarTime.Value = 0;
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the playback state: "Play" means stopped and "Pause" means
            // running.
            if (buttonPlay.Tag.ToString() == "Play")
            {
                buttonPlay.Image = _pauseImage;
                buttonPlay.Tag = "Pause";

                // When playback starts at the end of the slider, it restarts from the beginning.
                if (trackBarTime.Value == trackBarTime.Maximum)
                {
                    trackBarTime.Value = 0;
                }
                timerTrack.Start();
            }
            else
            {
                // Установить иконку Play и Tag = Play
                buttonPlay.Image = _playImage;
                buttonPlay.Tag = "Play";
                timerTrack.Stop();
            }
        }

        private void buttonLast_Click(object sender, EventArgs e)
        {
            // Same reset as buttonFirst_Click, but the slider jumps to Maximum.
            timerTrack.Stop();

            buttonPlay.Image = _playImage;
            buttonPlay.Tag = "Play";
            trackBarTime.Value = trackBarTime.Maximum;
        }

        private void timerTrack_Tick(object sender, EventArgs e)
        {
            // Drops the trailing "x" from the selected item, so "60x" gives speed 60.
            int speed = int.Parse(domainUpDownPlaySpeed.SelectedItem.ToString().Remove(domainUpDownPlaySpeed.SelectedItem.ToString().Length - 1));
            // The earliest candidate across vehicles wins, so no vehicle skips past its own next
            // point. Layers with no current location (index -1) are left out of the comparison.
            // With no current location on any layer, the slider time moves forward by speed seconds.
            var dateTime = mapControlManager.Layers.OfType<TrackLayer>().Where(l => l.CurrentLocationIndex != -1)
                .Select(l => GetTime(l, speed)).DefaultIfEmpty(_from.AddSeconds(trackBarTime.Value + speed)).Min();

            // Example with no current locations: slider at 100 and speed 60 give 160.
            int val = (int) (dateTime - _from).TotalSeconds; 
            // Reaching the end clamps the slider, and the call to buttonPlay_Click, with Tag still
            // "Pause", flips the button to Play and stops the timer.
            if (val >= trackBarTime.Maximum)
            {
                trackBarTime.Value = trackBarTime.Maximum;
                buttonPlay_Click(this, EventArgs.Empty);
            }
            else
            {
                trackBarTime.Value = val;
            }
        }

        private DateTime GetTime(TrackLayer trackLayer, int speed)
        {
            // speed * 1000 milliseconds is speed seconds after the layer's current time.
            DateTime time = trackLayer.CurrentTime.AddMilliseconds(speed * 1000);
            // The first motion state that matches, in list order, decides the result. Example:
            // CurrentTime 10:00:00 and speed 30 give 10:00:30; if a complete state spans
            // 10:00:10–10:05:00, the result jumps to 10:05:00. An incomplete state that starts at
            // or before the candidate sends it to _till.
            foreach (var motion in trackLayer.MotionStates)
            {
                if (motion.Complete && time >= motion.FromTime && time <= motion.ToTime)
                {
                    time = motion.ToTime;
                    break;
                }
                if (!motion.Complete && time >= motion.FromTime)
                {
                    time = _till;
                    break;
                }
            }
            return time;
        }

        #endregion

        #region Шлейф

        private void numericUpDownTail_ValueChanged(object sender, EventArgs e)
        {
            // The tail length in minutes (0 to 2880) is set on every track layer and redrawn at
            // once, with no debounce.
            mapControlManager.Layers.OfType<TrackLayer>().ToList()
                .ForEach(l => l.TailTime = TimeSpan.FromMinutes((int) numericUpDownTail.Value));
            mapControlManager.ActiveMapControl?.Refresh();
        }

        #endregion

        private static Color[] GetUniqueRandomColor(int count)
        {
            // Returns count colors with no repeats; a count of 0 gives an empty array.
            var array = new Color[count];
            var hashSet = new HashSet<Color>();
            var random = new Random();
            for (int i = 0; i < count; i++)
            {
                Color color;
                do
                {
                    // Random.Next upper bounds are exclusive, so red is 70–199, green 100–224 and
                    // blue 100–229. A color already in the set makes Add return false, and the
                    // color is drawn again.
                    color = Color.FromArgb(random.Next(70, 200), random.Next(100, 225), random.Next(100, 230));
                } while (!hashSet.Add(color));
                array[i] = color;
            }
            return array;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns timerTrack, so disposing the form also disposes the playback timer.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Dalrilin.UI.Controls.PanelEx panelEx1;
        private TableLayoutPanel tableLayoutPanel2;
        private TrackBar trackBarTime;
        private DomainUpDown domainUpDownPlaySpeed;
        private Dalrilin.UI.Controls.SplitButton buttonLast;
        private Dalrilin.UI.Controls.SplitButton buttonFirst;
        private Dalrilin.UI.Controls.SplitButton buttonPlay;
        private MapControlManager mapControlManager;
        private System.Windows.Forms.Timer timerTrack;
        private Label label1;
        private Label label2;
        private NumericUpDown numericUpDownTail;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the map fills the upper row, and the bottom strip holds the
        /// first/play/last buttons, the time slider, the speed list, and the tail length in
        /// minutes. timerTrack ticks every 1000 ms, and the order of the speed items defines the
        /// saved PlaySpeed index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(FormTracks));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panelEx1 = new Dalrilin.UI.Controls.PanelEx();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.trackBarTime = new TrackBar();
            this.domainUpDownPlaySpeed = new DomainUpDown();
            this.buttonLast = new Dalrilin.UI.Controls.SplitButton();
            this.buttonFirst = new Dalrilin.UI.Controls.SplitButton();
            this.buttonPlay = new Dalrilin.UI.Controls.SplitButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.numericUpDownTail = new NumericUpDown();
            this.mapControlManager = new MapControlManager();
            this.timerTrack = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this.trackBarTime)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownTail)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panelEx1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.mapControlManager, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(749, 612);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.panelEx1.BorderSide = ToolStripStatusLabelBorderSides.Top;
            this.panelEx1.BorderStyle = Border3DStyle.Etched;
            this.panelEx1.Controls.Add(this.tableLayoutPanel2);
            this.panelEx1.Location = new System.Drawing.Point(0, 578);
            this.panelEx1.Margin = new Padding(0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Padding = new Padding(1);
            this.panelEx1.Size = new Size(749, 34);
            this.panelEx1.TabIndex = 2;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 8;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.Controls.Add(this.trackBarTime, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.domainUpDownPlaySpeed, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonLast, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonFirst, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonPlay, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.label2, 7, 0);
            this.tableLayoutPanel2.Controls.Add(this.numericUpDownTail, 6, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Bottom;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new Size(747, 32);
            this.tableLayoutPanel2.TabIndex = 13;
            // 
            // trackBarTime
            // 
            this.trackBarTime.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.trackBarTime.AutoSize = false;
            this.trackBarTime.LargeChange = 60;
            this.trackBarTime.Location = new System.Drawing.Point(123, 4);
            this.trackBarTime.Name = "trackBarTime";
            this.trackBarTime.Size = new Size(321, 23);
            this.trackBarTime.TabIndex = 11;
            this.trackBarTime.TickFrequency = 3600;
            this.trackBarTime.TickStyle = TickStyle.None;
            this.trackBarTime.ValueChanged += new EventHandler(this.trackBarTime_ValueChanged);
            // 
            // domainUpDownPlaySpeed
            // 
            this.domainUpDownPlaySpeed.Anchor = AnchorStyles.None;
            this.domainUpDownPlaySpeed.BackColor = SystemColors.Window;
            this.domainUpDownPlaySpeed.Items.Add("120x");
            this.domainUpDownPlaySpeed.Items.Add("90x");
            this.domainUpDownPlaySpeed.Items.Add("60x");
            this.domainUpDownPlaySpeed.Items.Add("30x");
            this.domainUpDownPlaySpeed.Items.Add("10x");
            this.domainUpDownPlaySpeed.Items.Add("6x");
            this.domainUpDownPlaySpeed.Items.Add("3x");
            this.domainUpDownPlaySpeed.Items.Add("1x");
            this.domainUpDownPlaySpeed.Location = new System.Drawing.Point(451, 6);
            this.domainUpDownPlaySpeed.Name = "domainUpDownPlaySpeed";
            this.domainUpDownPlaySpeed.ReadOnly = true;
            this.domainUpDownPlaySpeed.Size = new Size(82, 20);
            this.domainUpDownPlaySpeed.TabIndex = 13;
            // 
            // buttonLast
            // 
            this.buttonLast.Anchor = AnchorStyles.None;
            this.buttonLast.CheckOnClick = false;
            this.buttonLast.Image = Dalrilin.Properties.Resources.last_record;
            this.buttonLast.Location = new System.Drawing.Point(85, 4);
            this.buttonLast.Name = "buttonLast";
            this.buttonLast.ShowDropDown = false;
            this.buttonLast.Size = new Size(30, 23);
            this.buttonLast.TabIndex = 19;
            this.buttonLast.Text = "Переход в конец трека";
            this.buttonLast.Click += new EventHandler(this.buttonLast_Click);
            // 
            // buttonFirst
            // 
            this.buttonFirst.Anchor = AnchorStyles.None;
            this.buttonFirst.CheckOnClick = false;
            this.buttonFirst.Image = Dalrilin.Properties.Resources.first_record;
            this.buttonFirst.Location = new System.Drawing.Point(5, 4);
            this.buttonFirst.Name = "buttonFirst";
            this.buttonFirst.ShowDropDown = false;
            this.buttonFirst.Size = new Size(30, 23);
            this.buttonFirst.TabIndex = 17;
            this.buttonFirst.Click += new EventHandler(this.buttonFirst_Click);
            // 
            // buttonPlay
            // 
            this.buttonPlay.Anchor = AnchorStyles.None;
            this.buttonPlay.CheckOnClick = false;
            this.buttonPlay.Image = Dalrilin.Properties.Resources.play;
            this.buttonPlay.Location = new System.Drawing.Point(45, 4);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.ShowDropDown = false;
            this.buttonPlay.Size = new Size(30, 23);
            this.buttonPlay.TabIndex = 18;
            this.buttonPlay.Tag = "Play";
            this.buttonPlay.Text = "Воспроизведение";
            this.buttonPlay.Click += new EventHandler(this.buttonPlay_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(540, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(100, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "След за объектом";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(710, 9);
            this.label2.Name = "label2";
            this.label2.Size = new Size(27, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "мин";
            // 
            // numericUpDownTail
            // 
            this.numericUpDownTail.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.numericUpDownTail.Location = new System.Drawing.Point(650, 6);
            this.numericUpDownTail.Maximum = new decimal(new int[] { 2880, 0, 0, 0 });
            this.numericUpDownTail.Name = "numericUpDownTail";
            this.numericUpDownTail.Size = new Size(54, 20);
            this.numericUpDownTail.TabIndex = 22;
            this.numericUpDownTail.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDownTail.ValueChanged += new EventHandler(this.numericUpDownTail_ValueChanged);
            // 
            // mapControlManager
            // 
            this.mapControlManager.Dock = DockStyle.Fill;
            this.mapControlManager.Location = new System.Drawing.Point(3, 3);
            this.mapControlManager.Name = "mapControlManager";
            this.mapControlManager.Size = new Size(743, 572);
            this.mapControlManager.TabIndex = 3;
            this.mapControlManager.MapScaleChanged += new EventHandler<ScaleChangedEventArgs>(this.mapControlManager_MapScaleChanged);
            this.mapControlManager.MouseLocationChanged += new EventHandler<MouseLocationChangedEventArgs>(this.mapControlManager_MouseLocationChanged);
            this.mapControlManager.Click += new EventHandler(this.mapControlManager_Click);
            // 
            // timerTrack
            // 
            this.timerTrack.Interval = 1000;
            this.timerTrack.Tick += new EventHandler(this.timerTrack_Tick);
            // 
            // FormTracks
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(749, 612);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DockAreas = DockAreas.Document;
            this.Icon = (Icon)(resources.GetObject("$this.Icon"));
            this.Name = "FormTracks";
            this.ShowHint = DockState.Document;
            this.Text = "FormMultipleTracks";
            this.FormClosed += new FormClosedEventHandler(this.FormTracks_FormClosed);
            this.Shown += new EventHandler(this.FormTracks_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((ISupportInitialize)(this.trackBarTime)).EndInit();
            ((ISupportInitialize)(this.numericUpDownTail)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
