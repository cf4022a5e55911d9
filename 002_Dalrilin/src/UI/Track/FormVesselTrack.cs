/*
 * Shows one piece of equipment's track for a time interval on a map, with a playback bar and
 * charts of indicator values below the map. The constructor builds the geozone and track layers
 * and the map tools. LoadIntervalAsync loads the track on a BackgroundWorker, and its completion
 * handler sizes the trackbar and docks the form, so it has to run before the form is shown. The
 * trackbar value counts seconds after _from and drives the shared position:
 * trackBarTime_ValueChanged pushes it to the track layer, the chart cursor, the visible chart
 * window and the legend values. The playback buttons, the timer, clicked information points and
 * chart double-clicks all move that position. Display settings are read from a shared settings
 * object when the form is shown and written back when it closes.
 */
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Layers.Track;
using Dalrilin.GIS.Layers.Track.Views;
using Dalrilin.GIS.Tools;
using Dalrilin.Options;
using Dalrilin.Reports;
using Dalrilin.Sensors.Values;
using Dalrilin.UI.Controls;
using Dalrilin.UI.MainView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Dalrilin.UI.Track
{
    public partial class FormVesselTrack : DockFormBase, ITrackForm, Dalrilin.GIS.IMapForm
    {
        #region Поля

        /// <summary>
        /// Main window that owns the dock panel, the NumberOfQueries counter of running requests
        /// and the status bar values for zoom and mouse location.
        /// </summary>
        private readonly MainForm _formMain;
        private readonly Equipment _equipment;
        /// <summary>
        /// Settings object taken from the application context. It is read in FormVesselTrack_Shown
        /// and overwritten in FormVesselTrack_FormClosed, so values saved by one track form seed
        /// the next one.
        /// </summary>
        private readonly TrackSettings _trackSettings;

        /// <summary>
        /// Last value assigned through the Tool property; the setter maps it to one of the tool
        /// instances below.
        /// </summary>
        private MapTools _tool;

        /// <summary>
        /// One instance of each map tool is created in the constructor and kept for the form's
        /// lifetime; the Tool setter switches between them.
        /// </summary>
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
        /// Start of the loaded interval. A trackbar value of 0 means this moment, and each trackbar
        /// step is one second after it.
        /// </summary>
        private DateTime _from;
        /// <summary>
        /// End of the loaded interval, clamped to the current time when a load starts.
        /// </summary>
        private DateTime _till;
        /// <summary>
        /// Optional moment to place the trackbar on once loading completes; null leaves the
        /// trackbar where it is.
        /// </summary>
        private DateTime? _seekTime;

        private VesselTrackLayer _trackLayer;
        /// <summary>
        /// Runs the track data load off the UI thread. IsBusy is the only guard against a second
        /// load starting while one is running.
        /// </summary>
        private BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Pixel point of the last left press inside the plotting area, or Point.Empty.
        /// Double-click uses it as the cursor target, and Ctrl+drag uses it as the fixed end of the
        /// selection.
        /// </summary>
        private Point _chartClickPoint;
        /// <summary>
        /// Previous mouse position during a left-button drag; the pan offset is measured from it.
        /// Point.Empty means no drag is in progress.
        /// </summary>
        private Point _chartMouseLocation;

        /// <summary>
        /// Коэффициент увеличения/уменьшения графика при вращении колесика мыши
        /// </summary>
        private const double ZoomFactor = 1.5;

        #endregion
        #region Ресурсы

        /// <summary>
        /// Static resources shared by every instance of the form; they are created once in the
        /// static constructor.
        /// </summary>
        private static readonly System.Windows.Forms.Cursor _cursorHSplit;
        private static readonly Bitmap _playImage;
        private static readonly Bitmap _pauseImage;

        #endregion

        #region Конструктор

        /// <summary>
        /// Runs once before the first instance is created. The cursor is built from the resource's
        /// raw bytes through a MemoryStream.
        /// </summary>
        static FormVesselTrack()
        {
            _playImage = Properties.Resources.play;
            _pauseImage = Properties.Resources.pause;
            _cursorHSplit = new System.Windows.Forms.Cursor(new MemoryStream(Properties.Resources.CursorHSplit));
        }

        /// <summary>
        /// InitializeComponent has to run before any control is touched. Layers are added geozones
        /// first, then the track, and the pan tool receives both. The form is not docked here:
        /// LoadIntervalAsync docks it after the data arrives.
        /// </summary>
        public FormVesselTrack(MainForm formMain,
            IUiAggregateService uiAggregateService,
            IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService,
            Equipment equipment, List<ViewBase> views)
        {
            _trackSettings = DalrilinApplicationContext.Instance.SingleTrackFormSettings;

            _formMain = formMain;
            _equipment = equipment;

            InitializeComponent();

            expandableSplitterChart.Cursor = _cursorHSplit;
            toolStripChartSettings.Renderer = new ToolstripRenderer();

            // The geozone layer starts with the visibility stored in the application context, and
            // geozoneLayer_EnabledChanged writes any change back to it.
            var geozoneLayer = new GeofenceLayer("Геозоны", DalrilinApplicationContext.Instance.ShowGeozoneLayer, uiAggregateService);
            geozoneLayer.EnabledChanged += geozoneLayer_EnabledChanged;
            mapControlManager.AddLayer(geozoneLayer);

            _trackLayer = new VesselTrackLayer("Трек", equipment, Color.FromArgb(0, 200, 0), uiAggregateService, views);
            mapControlManager.AddLayer(_trackLayer);

            // Besides panning, this tool raises InformationPointClicked, which seeks playback to
            // the time of the clicked track point.
            _panTool = new TrackPanTool(uiAggregateService, reportDispatcher, reportHandlerAggregateService, formMain, _trackLayer, geozoneLayer);
            _panTool.InformationPointClicked += _panTool_InformationPointClicked;
            _zoomTool = new ZoomTool();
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
            // Assigned through the property rather than the field so that mapControlManager.Tool
            // also receives the pan tool.
            Tool = MapTools.Pan;

            TabText = Text = "Трек " + equipment.Label;

            InitializeChart();

            // Only the handlers are attached here; work starts in LoadIntervalAsync.
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        #endregion

        #region Форма

        /// <summary>
        /// Fits the map to the track and restores the saved display settings. A saved speed index
        /// past the end of the list falls back to the last entry: with 10 speeds, a saved 12
        /// becomes 9, which is "1x". Setting buttonChart.Checked raises buttonChart_CheckedChanged,
        /// which shows or hides the chart panel. Selecting the first view raises
        /// toolStripComboBoxView_SelectedIndexChanged, which builds the chart.
        /// </summary>
        private void FormVesselTrack_Shown(object sender, EventArgs e)
        {
            ZoomToDefault();

            domainUpDownPlaySpeed.SelectedIndex = _trackSettings.PlaySpeed < domainUpDownPlaySpeed.Items.Count ? _trackSettings.PlaySpeed : domainUpDownPlaySpeed.Items.Count - 1;
            buttonShowMarkers.Checked = _trackSettings.ShowInformationPoints;
            tableLayoutPanelChart.Height = _trackSettings.ChartHeight;
            buttonChart.Checked = _trackSettings.ShowCharts;

            toolStripComboBoxView.SelectedItem = toolStripComboBoxView.Items.Count > 0 ? toolStripComboBoxView.Items[0] : null;
        }

        /// <summary>
        /// Runs after the form has closed. It ends any unfinished map tool action and saves
        /// editable layers with pending changes only when the user closed the form. It then stores
        /// the speed index, the marker and chart toggles and the chart height for the next track
        /// form.
        /// </summary>
        private void FormVesselTrack_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Если графический инструмент был закрыт
            //(например нажата кнопка Esc), то закончить обработку,
            //если она выполняется.
            mapControlManager.Tool.Exit();

            if (e.CloseReason == CloseReason.UserClosing)
            {
                //Если существует слой с несохраненными изменениями
                mapControlManager.Layers.OfType<EditableLayer>()
                    .Where(l => l.HasChanges).ToList()
                    .ForEach(l => l.Save());
            }

            _trackSettings.PlaySpeed = domainUpDownPlaySpeed.SelectedIndex;
            _trackSettings.ShowInformationPoints = buttonShowMarkers.Checked;
            _trackSettings.ShowCharts = buttonChart.Checked;
            _trackSettings.ChartHeight = tableLayoutPanelChart.Height;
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
            // A request made while a load is running is dropped without notice, and the earlier
            // interval stays in effect.
            if (_backgroundWorker.IsBusy)
            {
                return;
            }

            _from = from;
            // A requested end in the future is cut back to now, so the trackbar never extends past
            // the present.
            _till = till > DateTime.Now ? DateTime.Now : till;
            _seekTime = seekTime;

            // The counter is raised here and lowered in the completion handler. The form stays
            // disabled for the whole load, so no control can act on half-loaded data.
            _formMain.NumberOfQueries++;
            Enabled = false;

            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread and only fills the track layer; it touches no controls.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _trackLayer.LoadInterval(_from, _till);
        }

        /// <summary>
        /// Runs after DoWork has finished, whether or not it threw. It always restores the counter
        /// and the enabled state first. A load error or an empty result (null bounds) shows a
        /// message and closes the form; only a successful load with data sizes the trackbar and
        /// docks the form.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _formMain.NumberOfQueries--;
            Enabled = true;

            if (e.Error != null)
            {
                MessageBox.Show("Произошла ошибка при запросе данных трека с сервера:\n" + e.Error, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
            else
            {
                //Если данные не были найдены, то вывести сообщение об этом
                if (_trackLayer.Bounds.IsNull)
                {
                    MessageBox.Show("Нет данных за запрашиваемый период\n", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                }
                else
                {
                    // One trackbar step per second of the interval; the fraction is truncated. A
                    // 2-hour interval gives a maximum of 7200. The maximum is assigned only when
                    // it differs.
                    var maximum = (int)(_till - _from).TotalSeconds;
                    if (trackBarTime.Maximum != maximum)
                        trackBarTime.Maximum = maximum;

                    if (_seekTime.HasValue)
                    {
                        // Offset of the seek time in whole seconds, e.g. a seek 30 minutes after
                        // _from gives 1800. The offset has to lie between 0 and the maximum for
                        // the trackbar to accept it.
                        trackBarTime.Value = (int)(_seekTime.Value - _from).TotalSeconds;
                    }

                    // The view list is rebuilt from the layer after every load. Adding items
                    // selects nothing; the first view is selected in FormVesselTrack_Shown.
                    toolStripComboBoxView.Items.Clear();
                    _trackLayer.Views.ForEach(v => toolStripComboBoxView.Items.Add(v));

                    Show(_formMain.DockPanel);
                }
            }
        }
        #endregion
        #region ICommonForm

        /// <summary>
        /// Stores the enum value and hands the matching tool instance to the map control. Values
        /// with no case change _tool but leave the map's active tool as it was.
        /// </summary>
        [Browsable(false)]
        public MapTools Tool
        {
            get { return _tool; }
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

        /// <summary>
        /// Passes straight through to the map control; nothing is stored in the form.
        /// </summary>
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

        /// <summary>
        /// Fits the map to the loaded track and does nothing while the track has no bounds. A track
        /// of zero area, such as a single point or points that never moved, is centred on its
        /// centre point with 1000 as the second argument, since a zero-size envelope cannot be
        /// fitted. Otherwise the envelope goes through Zoom(110) before being applied.
        /// </summary>
        public void ZoomToDefault()
        {
            var envelope = _trackLayer.Bounds;
            if (!envelope.IsNull)
            {
                if (envelope.Area == 0)
                {
                    mapControlManager.SetNewArea(new NetTopologySuite.Geometries.Point(envelope.Centre), 1000);
                }
                else
                {

                    ((NetTopologySuite.Geometries.Envelope)envelope).Zoom(110);
                    mapControlManager.SetNewArea(envelope);
                }
            }
        }

        /// <summary>
        /// Uses the same Zoom(110) treatment as ZoomToDefault before applying the envelope.
        /// </summary>
        public void ZoomToEnvelope(NetTopologySuite.Geometries.Envelope envelope)
        {
            ((NetTopologySuite.Geometries.Envelope)envelope).Zoom(110);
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

        /// <summary>
        /// Brings this document to the front and moves keyboard focus to the map, so keys reach the
        /// active map tool.
        /// </summary>
        private void mapControlManager_Click(object sender, EventArgs e)
        {
            Activate();
            ((Control)mapControlManager).Focus();
            ((Control)mapControlManager).Select();
        }

        /// <summary>
        /// Forwards only while this form is the active document, so a track window in the
        /// background does not overwrite the status bar of the window in front.
        /// </summary>
        private void mapControlManager_MapScaleChanged(object sender, ScaleChangedEventArgs e)
        {
            if (_formMain.DockPanel.ActiveDocument != this)
                return;

            _formMain.UpdateZoomValue(e.Zoom);
        }

        /// <summary>
        /// Uses the same active-document check as the scale handler before updating the cursor
        /// coordinates in the main window.
        /// </summary>
        private void mapControlManager_MouseLocationChanged(object sender, MouseLocationChangedEventArgs e)
        {
            if (_formMain.DockPanel.ActiveDocument != this)
                return;

            _formMain.UpdateMouseLocation(e.Location);
        }

        /// <summary>
        /// Copies the geozone layer's visibility into the application context, so it is restored
        /// the next time a geozone layer is built.
        /// </summary>
        private void geozoneLayer_EnabledChanged(object sender, EventArgs e)
        {
            LayerBase layer = sender as LayerBase;
            if (layer != null)
            {
                DalrilinApplicationContext.Instance.ShowGeozoneLayer = layer.Enabled;
            }
        }

        #endregion

        #region Работа с трекблоком

        /// <summary>
        /// Every navigation button first stops playback and returns the play button to its "Play"
        /// state. Play state is kept both in the button image and in its Tag string, and
        /// buttonPlay_Click relies on the Tag. A trackbar value of 0 moves playback to _from.
        /// </summary>
        private void buttonFirst_Click(object sender, EventArgs e)
        {
            timerTrack.Stop();
            buttonPlay.Image = _playImage;
            buttonPlay.Tag = "Play";

            trackBarTime.Value = 0;
        }

        /// <summary>
        /// Steps to the track location before the current one. At index 0 or below nothing moves.
        /// The new trackbar value is the whole seconds between _from and that location's time.
        /// </summary>
        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            timerTrack.Stop();
            buttonPlay.Image = _playImage;
            buttonPlay.Tag = "Play";

            if (_trackLayer.CurrentLocationIndex > 0)
            {
                var time = _trackLayer.Locations[_trackLayer.CurrentLocationIndex - 1].Time;
                trackBarTime.Value = (int)(time - _from).TotalSeconds;
            }
        }

        /// <summary>
        /// A Tag of "Play" means playback is stopped, so a click starts it; otherwise the click
        /// pauses it. Starting from the very end rewinds to 0 first, so a finished track replays
        /// instead of stopping on the next tick.
        /// </summary>
        private void buttonPlay_Click(object sender, EventArgs e)
        {
            if (buttonPlay.Tag.ToString() == "Play")
            {
                buttonPlay.Image = _pauseImage;
                buttonPlay.Tag = "Pause";

                if (trackBarTime.Value == trackBarTime.Maximum)
                {
                    trackBarTime.Value = 0;
                }

                timerTrack.Start();
            }
            else
            {
                buttonPlay.Image = _playImage;
                buttonPlay.Tag = "Play";

                timerTrack.Stop();
            }
        }

        /// <summary>
        /// Steps to the next track location. An index of -1, meaning no current location, or the
        /// last index leaves the position unchanged.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            timerTrack.Stop();
            buttonPlay.Image = _playImage;
            buttonPlay.Tag = "Play";

            if (_trackLayer.CurrentLocationIndex != -1 && _trackLayer.CurrentLocationIndex < _trackLayer.Locations.Count - 1)
            {
                var time = _trackLayer.Locations[_trackLayer.CurrentLocationIndex + 1].Time;
                trackBarTime.Value = (int)(time - _from).TotalSeconds;
            }
        }

        /// <summary>
        /// Places playback on the trackbar maximum, which is _till.
        /// </summary>
        private void buttonLast_Click(object sender, EventArgs e)
        {
            timerTrack.Stop();
            buttonPlay.Image = _playImage;
            buttonPlay.Tag = "Play";

            trackBarTime.Value = trackBarTime.Maximum;
        }

        /// <summary>
        /// Fires every 1000 ms and advances by the selected speed. The number is the item text
        /// without its trailing character: "60x" gives 60, so each tick adds 60 seconds to the
        /// layer's current time. Reaching or passing the end clamps to the maximum and calls
        /// buttonPlay_Click; the Tag is then "Pause", so that call stops the timer and restores the
        /// play image.
        /// </summary>
        private void timerTrack_Tick(object sender, EventArgs e)
        {
            int speed = Int32.Parse(domainUpDownPlaySpeed.SelectedItem.ToString().Remove(domainUpDownPlaySpeed.SelectedItem.ToString().Length - 1));
            var time = _trackLayer.CurrentTime.AddMilliseconds(speed * 1000);
            var delta = (int)(time - _from).TotalSeconds;
            if (delta >= trackBarTime.Maximum)
            {
                trackBarTime.Value = trackBarTime.Maximum;
                buttonPlay_Click(this, EventArgs.Empty);
            }
            else
            {
                trackBarTime.Value = delta;
            }
        }

        /// <summary>
        /// Seeks to the clicked point's time, clamped to the trackbar range. A point 10 minutes
        /// before _from gives -600, which is clamped to 0.
        /// </summary>
        private void _panTool_InformationPointClicked(object sender, TrackPanTool.InformationPointClickedEventArgs e)
        {
            int delta = (int)(e.Point.Time - _from).TotalSeconds;
            if (delta < trackBarTime.Minimum)
            {
                delta = trackBarTime.Minimum;
            }
            else if (delta > trackBarTime.Maximum)
            {
                delta = trackBarTime.Maximum;

            }

            trackBarTime.Value = delta;
        }

        /// <summary>
        /// The toggle's state is applied straight to the track layer's marker display.
        /// </summary>
        private void buttonShowMarkers_CheckedChanged(object sender, EventArgs e)
        {
            _trackLayer.ShowMarkers = buttonShowMarkers.Checked;
        }

        /// <summary>
        /// The chart panel and its splitter are shown or hidden together.
        /// </summary>
        private void buttonChart_CheckedChanged(object sender, EventArgs e)
        {
            if (((SplitButton)sender).Checked)
            {
                tableLayoutPanelChart.Visible = true;
                expandableSplitterChart.Visible = true;
            }
            else
            {
                tableLayoutPanelChart.Visible = false;
                expandableSplitterChart.Visible = false;
            }
        }

        #endregion

        #region Работа с графиками

        /// <summary>
        /// Rebuilds the chart for the selected view. It clears the series, the custom legend items
        /// and the indicator buttons, then adds a line series and toggle button for each line
        /// indicator and a legend item and toggle button for each strip indicator. Finally it
        /// resets the zoom and puts the cursor at the trackbar time.
        /// </summary>
        private void toolStripComboBoxView_SelectedIndexChanged(object sender, EventArgs e)
        {
            var chartArea = chart.ChartAreas[0];

            //Очистить график от данных
            chart.Series.Clear();
            chart.Legends["Default"].CustomItems.Clear();

            //Очистить панель "Настройки отображения графиков" от индикаторов
            int index = toolStripChartSettings.Items.IndexOf(toolStripComboBoxView);

            // Indicator buttons are inserted between the combo box and the designer's separator,
            // so removing the item right after the combo box until the separator follows it clears
            // them all. With the combo box at 0, three buttons and the separator at 4, position 1
            // is removed three times.
            while (toolStripChartSettings.Items.IndexOf(toolStripSeparator) > index + 1)
            {
                toolStripChartSettings.Items.RemoveAt(index + 1);
            }

            //На основании выбранного вида отслеживания отобразить графики
            var view = toolStripComboBoxView.SelectedItem as ViewBase;
            // With no view selected, the chart and toolbar are left empty.
            if (view == null)
                return;

            #region Линейные индикаторы

            // Each line indicator becomes one FastLine series with date-time X values, tagged with
            // its indicator so legend items and toggle buttons can find it.
            foreach (LineIndicator indicator in view.Indicators.OfType<LineIndicator>())
            {
                var series = new Series(indicator.Name)
                {
                    XValueType = ChartValueType.DateTime,
                    ChartType = SeriesChartType.FastLine,
                    Tag = indicator
                };
                // A coloured indicator is taken out of the automatic legend and given a custom
                // legend item instead. Its cells are the symbol, the name, an empty value cell at
                // index 2 that SetLegendItemValues fills with the value at the cursor, and an
                // optional counter. Indicators without a colour stay in the automatic legend and
                // show no cursor value.
                if (indicator.Color.HasValue)
                {
                    series.Color = indicator.Color.Value;
                    series.IsVisibleInLegend = false;

                    var legendItem = new LegendItem()
                    {
                        Color = indicator.Color.Value,
                        Tag = indicator
                    };
                    legendItem.Cells.Add(new LegendCell(LegendCellType.SeriesSymbol, ""));
                    legendItem.Cells.Add(new LegendCell(LegendCellType.Text, indicator.Name, ContentAlignment.MiddleCenter));
                    legendItem.Cells.Add(new LegendCell(LegendCellType.Text, "", ContentAlignment.MiddleCenter));
                    if (indicator.Counter.HasValue)
                    {
                        // The counter is shown with one decimal: 12.345 with metrics "km" gives
                        // "[12.3 km]".
                        var counterText = string.Format("[{0:F1} {1}]", indicator.Counter, indicator.CounterMetrics);
                        legendItem.Cells.Add(new LegendCell(LegendCellType.Text, counterText, ContentAlignment.MiddleCenter));
                    }

                    chart.Legends["Default"].CustomItems.Add(legendItem);
                }
                if (indicator.Width.HasValue)
                {
                    series.BorderWidth = indicator.Width.Value;
                }
                // The axis is applied only when the value is a defined AxisType member. The
                // secondary Y axis has the scale break set up in InitializeChart.
                if (indicator.YAxis.HasValue && Enum.IsDefined(typeof(AxisType), indicator.YAxis))
                {
                    series.YAxisType = (AxisType)indicator.YAxis.Value;
                }

                chart.Series.Add(series);

                // Each series gets a text toggle button that starts checked. Toggling enables or
                // disables both the series and the legend item with the same indicator tag, then
                // recalculates the axes so the Y scale fits only the visible series.
                var toolStripButton = new ToolStripButton(series.Name)
                {
                    DisplayStyle = ToolStripItemDisplayStyle.Text,
                    CheckOnClick = true,
                    Checked = true,
                    Tag = series,
                };
                toolStripButton.CheckedChanged += (o, args) =>
                {
                    var button = (ToolStripButton)o;
                    var s = (Series)button.Tag;

                    var legendItem = chart.Legends["Default"].CustomItems?.FirstOrDefault(l => l.Tag == series.Tag);
                    if (legendItem != null)
                    {
                        legendItem.Enabled = button.Checked;
                    }

                    s.Enabled = button.Checked;
                    chartArea.RecalculateAxesScale();
                };
                // Using index++ + 1 places each new button after the previous one, keeping
                // indicator order: with the combo box at 0, the buttons land at 1, 2, 3 and so on.
                toolStripChartSettings.Items.Insert(index++ + 1, toolStripButton);

                // If the data starts after _from or ends before _till, a NaN point is added at
                // that boundary so the series spans the whole loaded interval and the X axis lines
                // up with the trackbar.
                if (indicator.Values.Any())
                {
                    if (indicator.Values.First().Time > _from)
                    {
                        series.Points.AddXY(_from, double.NaN);
                    }
                }
                foreach (var value in indicator.Values)
                {
                    series.Points.AddXY(value.Time, value.Value);
                }
                if (indicator.Values.Any())
                {
                    if (indicator.Values.Last().Time < _till)
                    {
                        series.Points.AddXY(_till, double.NaN);
                    }
                }
            }
            #endregion

            #region Зональные индикаторы

            // A separator splits the line-indicator buttons from the strip-indicator buttons, and
            // it is added only when the view has strip indicators.
            if (view.Indicators.OfType<StripLineIndicator>().Any())
            {
                var separator = new ToolStripSeparator();
                toolStripChartSettings.Items.Insert(index++ + 1, separator);
            }

            // Strip indicators are not series; chart_PrePaint draws them from their Values. Each
            // gets a custom legend item, in the default colour when none is set, and a toggle
            // button that sets the indicator's Enabled flag, which PrePaint checks. Invalidate
            // forces the repaint.
            foreach (StripLineIndicator indicator in view.Indicators.OfType<StripLineIndicator>())
            {
                #region LegendItem

                var legendItem = new LegendItem()
                {
                    Color = indicator.Color.GetValueOrDefault(),
                    Tag = indicator
                };
                legendItem.Cells.Add(new LegendCell(LegendCellType.SeriesSymbol, ""));
                legendItem.Cells.Add(new LegendCell(LegendCellType.Text, indicator.Name, ContentAlignment.MiddleCenter));
                if (indicator.Counter.HasValue)
                {
                    var counterText = string.Format("[{0:F1} {1}]", indicator.Counter, indicator.CounterMetrics);
                    legendItem.Cells.Add(new LegendCell(LegendCellType.Text, counterText, ContentAlignment.MiddleCenter));
                }

                chart.Legends["Default"].CustomItems.Add(legendItem);

                #endregion

                var toolStripButton = new ToolStripButton(indicator.Name)
                {
                    DisplayStyle = ToolStripItemDisplayStyle.Text,
                    CheckOnClick = true,
                    Checked = true,
                    Tag = indicator
                };
                toolStripButton.CheckedChanged += (o, args) =>
                {
                    var button = (ToolStripButton)o;
                    StripLineIndicator i = (StripLineIndicator)button.Tag;

                    var item = chart.Legends["Default"].CustomItems?.FirstOrDefault(l => l.Tag == indicator);
                    if (item != null)
                    {
                        item.Enabled = button.Checked;
                    }

                    i.Enabled = button.Checked;
                    chart.Invalidate();
                };
                toolStripChartSettings.Items.Insert(index++ + 1, toolStripButton);
            }

            #endregion

            // The zoom is reset and the axes recalculated for the new series before the cursor is
            // placed, so SetView sees an unzoomed view and leaves it alone.
            chartArea.AxisX.ScaleView.ZoomReset();
            chartArea.RecalculateAxesScale();

            // The chart stores date-time X values as OLE Automation dates, so the cursor position
            // is the trackbar time converted with ToOADate.
            var cursorPosition = _from.AddSeconds(trackBarTime.Value).ToOADate();
            chartArea.CursorX.Position = cursorPosition;
            SetView();

            SetLegendItemValues(cursorPosition);
        }

        /// <summary>
        /// Saves the chart of the selected view as a colour-inverted PNG. The suggested file name
        /// is the equipment and view name with invalid characters removed. The chart is rendered to
        /// PNG in memory, redrawn through the colour matrix into a new bitmap and written to the
        /// chosen file. Any failure is reported in a message box instead of propagating.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            var view = toolStripComboBoxView.SelectedItem as ViewBase;
            if (view == null)
                return;

            saveFileDialog.FileName = string.Format("{0} - {1}", _equipment, view.Name).RemoveInvalidChars();
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                //Сохранить график в поток
                //Загрузить данные PNG из потока в изображение
                using (MemoryStream stream = new MemoryStream())
                {
                    // The matrix turns each colour channel c into 1 - c and keeps alpha, so the
                    // black background (0,0,0) becomes white and white text (1,1,1) becomes black.
                    chart.SaveImage(stream, ChartImageFormat.Png);

                    //Изменить в изображении цвет фона с белого на черный, цвет всех остальных элементов с черного на белый
                    var matrix = new ColorMatrix(new float[][]{
                        new float[]{-1,0,0,0,0},    //blue
                        new float[]{0,-1,0,0,0},    //green
                        new float[]{0,0,-1,0,0},    //red
                        new float[]{0,0,0,1,0},     //alpha
                        new float[]{1,1,1,0,1}});   //white

                    using (Image image = Image.FromStream(stream))
                    using (Bitmap bitmap = new Bitmap(image.Width, image.Height))
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    using (ImageAttributes attributes = new ImageAttributes())
                    {
                        attributes.SetColorMatrix(matrix);

                        Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
                        graphics.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);

                        bitmap.Save(saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0}", ex), "Сохранение графика", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region График

        /// <summary>
        /// Sets up the chart once from the constructor. X labels show hours and minutes, zooming
        /// cannot go below one hour, and the cursor moves in one-minute steps. The secondary Y axis
        /// gets a scale break. The mouse wheel handler is attached here in code rather than in the
        /// designer.
        /// </summary>
        private void InitializeChart()
        {
            var chartArea = chart.ChartAreas[0];

            //Вертикальная и горизонтальная линии, используемые для масштабирования графика, должны быть пунктирными
            chartArea.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chartArea.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;

            //Отключить горизонтальную полосу прокрутки
            chartArea.AxisX.ScrollBar.Enabled = false;

            //Отключить вертикальную полосу прокрутки
            chartArea.AxisY.ScrollBar.Enabled = false;

            chartArea.AxisX.LabelStyle.Format = "HH:mm";

            //Минимальный интервал для прокрутки при масштабировании
            chartArea.AxisX.ScaleView.SizeType = DateTimeIntervalType.Hours;
            chartArea.AxisX.ScaleView.MinSizeType = DateTimeIntervalType.Hours;
            chartArea.AxisX.ScaleView.MinSize = 1;

            //Указатель становится вертикальной непрерывной линией
            chartArea.CursorX.IntervalType = DateTimeIntervalType.Minutes;
            chartArea.CursorX.Interval = 1;

            EnableScaleBreak(chartArea.AxisY2);

            chart.MouseWheel += chart_MouseWheel;
        }

        /// <summary>
        /// Zooms the X axis around the value under the pointer, keeping that value at the same
        /// spot. With a view of 0–12 and the pointer at 6, zooming in divides both sides by 1.5,
        /// giving 2–10. Zooming out multiplies them by 1.5, giving 18 units; that is at least the
        /// 12-unit axis range, so the zoom is reset.
        /// </summary>
        private void chart_MouseWheel(object sender, MouseEventArgs e)
        {
            //Определить курсором какой области графика сделано наведение
            //Игнорируем наведение в области легенды, в пределах выделения полос прокрутки и поля для вывода ярлыков
            var hitTestResult = chart.HitTest(e.X, e.Y, ChartElementType.PlottingArea);
            if (hitTestResult?.Object == null)
                return;

            //Получить область вывода графика
            var chartArea = chart.ChartAreas[0];

            Axis axis = chartArea.AxisX;
            AxisScaleView scaleView = axis.ScaleView;

            //Игнорировать график, если он не содержит данных
            if ((axis.Maximum == 0) && (axis.Minimum == 1))
                return;

            //В случае возникновения исключений игнорировать масштабирование и ничего не выполнять в обработчике
            try
            {
                //Получить точку на оси, относительно которой выполняется масштабирование
                double position = axis.PixelPositionToValue(e.X);

                // A positive delta (wheel turned forward) zooms in; any other delta zooms out.
                if (e.Delta > 0)
                {
                    //Если текущий масштаб - минимальный, то увеличивать дальше нельзя
                    if (Math.Abs(scaleView.Size - scaleView.MinSize) < double.Epsilon)
                        return;

                    //Задать коэффициент масштабирования
                    double dMinRatio = (position - scaleView.ViewMinimum) / ZoomFactor;
                    double dMaxRatio = (scaleView.ViewMaximum - position) / ZoomFactor;

                    //Увеличить масштаб
                    double _ViewMinimum = position - dMinRatio;
                    double _ViewMaximum = position + dMaxRatio;

                    // The new window is clamped to the axis bounds so zooming near an edge cannot
                    // show empty space beyond the data.
                    if (_ViewMinimum < axis.Minimum)
                        _ViewMinimum = axis.Minimum;

                    if (_ViewMaximum > axis.Maximum)
                        _ViewMaximum = axis.Maximum;

                    scaleView.Zoom(_ViewMinimum, _ViewMaximum);
                }
                else
                {
                    //Задать коэффициент масштабирования
                    double dMinRatio = (position - scaleView.ViewMinimum) * ZoomFactor;
                    double dMaxRatio = (scaleView.ViewMaximum - position) * ZoomFactor;

                    //Сбросить масштаб, если новая область выходит за пределы оси
                    bool reset = dMinRatio + dMaxRatio >= axis.Maximum - axis.Minimum;

                    //Уменьшить масштаб
                    if (reset)
                    {
                        scaleView.ZoomReset();
                    }
                    else
                    {
                        double _ViewMinimum = position - dMinRatio;
                        double _ViewMaximum = position + dMaxRatio;

                        if (_ViewMinimum < axis.Minimum)
                            _ViewMinimum = axis.Minimum;

                        if (_ViewMaximum > axis.Maximum)
                            _ViewMaximum = axis.Maximum;

                        scaleView.Zoom(_ViewMinimum, _ViewMaximum);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Обработка нажатия мыши на графике: запоминание точки нажатия или сброс выделения
        /// </summary>
        private void chart_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press inside the plotting area records the point both for double-click and
            // drag selection and as the start of a pan. A left press elsewhere, or any other
            // button, clears both. A right press also removes the current selection.
            if (e.Button == MouseButtons.Left)
            {
                //Игнорируем нажатия в области легенды, в пределах выделения полос прокрутки и поля для вывода ярлыков
                var hitTestResult = chart.HitTest(e.X, e.Y, ChartElementType.PlottingArea);
                if (hitTestResult?.Object == null)
                {
                    _chartClickPoint = Point.Empty;
                    _chartMouseLocation = Point.Empty;
                }
                else
                {
                    _chartClickPoint = e.Location;
                    _chartMouseLocation = e.Location;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                var chartArea = chart.ChartAreas[0];
                chartArea.CursorX.SetSelectionPosition(double.NaN, double.NaN);


                _chartClickPoint = Point.Empty;
                _chartMouseLocation = Point.Empty;
            }
            else
            {
                _chartClickPoint = Point.Empty;
                _chartMouseLocation = Point.Empty;
            }
        }

        /// <summary>
        /// Acts only while the left button is held down. Holding exactly Ctrl (no other modifiers)
        /// selects a range; otherwise a zoomed chart is panned.
        /// </summary>
        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            //Игнорируем наведение в области легенды, в пределах выделения полос прокрутки и поля для вывода ярлыков
            var hitTestResult = chart.HitTest(e.X, e.Y, ChartElementType.PlottingArea);
            if (hitTestResult?.Object == null)
                return;

            //Получить область вывода графика
            var chartArea = chart.ChartAreas[0];

            Axis axis = chartArea.AxisX;
            AxisScaleView scaleView = axis.ScaleView;

            //Игнорировать график, если он не содержит данных
            if ((axis.Maximum == 0) && (axis.Minimum == 1))
                return;

            if (ModifierKeys == Keys.Control)
            {
                // Range selection needs the first series to hold date-time X values. The selection
                // runs from the press point to the pointer, put in order and clamped to the axis
                // bounds. With no recorded press point, the current position becomes the anchor.
                var series = chart.Series.FirstOrDefault();
                if (series != null && series.XValueType == ChartValueType.DateTime)
                {
                    if (_chartClickPoint.IsEmpty)
                    {
                        _chartClickPoint = e.Location;
                    }

                    var p1 = axis.PixelPositionToValue(_chartClickPoint.X);
                    var p2 = axis.PixelPositionToValue(e.X);
                    if (p1 > p2)
                    {
                        var tmp = p2;
                        p2 = p1;
                        p1 = tmp;
                    }
                    p1 = p1 > axis.Minimum ? p1 : axis.Minimum;
                    p2 = p2 < axis.Maximum ? p2 : axis.Maximum;

                    chartArea.CursorX.SetSelectionPosition(p1, p2);

                    return;
                }
            }

            //Если график не масштабирован, то не выполнять прокрутку
            if (!scaleView.IsZoomed)
                return;

            // The pan offset is the value under the previous pointer position minus the value
            // under the current one, so dragging right shows earlier data. If the previous value
            // is 10 and the current one is 11, the window moves back by 1. The move is applied
            // only if the whole window stays inside the axis bounds.
            if (!_chartMouseLocation.IsEmpty)
            {
                //Получить координаты графика и переопределить положение видимого диапазона на экране
                double position1 = axis.PixelPositionToValue(_chartMouseLocation.X);
                double position2 = axis.PixelPositionToValue(e.X);

                double offset = position1 - position2;

                var position = scaleView.Position + offset;
                var direction = scaleView.ViewMaximum - scaleView.ViewMinimum;
                if (position > axis.Minimum && position + direction < axis.Maximum)
                {
                    scaleView.Position = position;
                }
            }

            // Stored on every qualifying move so the next offset is measured from here.
            _chartMouseLocation = e.Location;
        }


        /// <summary>
        /// Needs a prior left press inside the plotting area, which MouseDown records. The cursor
        /// moves to that pixel, then the trackbar and the legend values follow the cursor's new
        /// time.
        /// </summary>
        private void chart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_chartClickPoint.IsEmpty)
                return;

            //Игнорировать график, если он не содержит данных
            var chartArea = chart.ChartAreas[0];
            var axis = chartArea.AxisX;
            if ((axis.Maximum == 0) && (axis.Minimum == 1))
                return;

            //Переместить курсор в обрабатываемую точку
            chartArea.CursorX.SetCursorPixelPosition(_chartClickPoint, false);

            var cursorPosition = chartArea.CursorX.Position;

            SetTrackBarPosition(cursorPosition);
            SetLegendItemValues(cursorPosition);
        }

        /// <summary>
        /// Fills a rectangle for each interval of each enabled strip indicator, covering the full
        /// visible Y range. Intervals outside the visible X window are skipped, and partly visible
        /// ones are cut to it, so zoomed views paint only what is on screen. GetPositionFromAxis
        /// gives chart-relative coordinates, which GetAbsoluteRectangle turns into pixels.
        /// Indicators without a colour are not drawn.
        /// </summary>
        private void chart_PrePaint(object sender, ChartPaintEventArgs e)
        {
            //Отображать полосы только для области ChartArea
            ChartArea chartArea = e.ChartElement as ChartArea;
            if (chartArea == null)
                return;

            var view = toolStripComboBoxView.SelectedItem as ViewBase;
            if (view == null)
                return;

            Graphics graphics = e.ChartGraphics.Graphics;
            foreach (var indicator in view.Indicators.OfType<StripLineIndicator>().Where(i => i.Enabled))
            {
                foreach (var value in indicator.Values)
                {
                    //Координаты полос
                    float x1 = (float)e.ChartGraphics.GetPositionFromAxis(
                        chartArea.Name, AxisName.X, value.LowerBound.ToOADate());
                    float x2 = (float)e.ChartGraphics.GetPositionFromAxis(
                        chartArea.Name, AxisName.X, value.UpperBound.ToOADate());

                    // The top edge comes from the Y maximum because screen Y grows downward.
                    float y1 = (float)e.ChartGraphics.GetPositionFromAxis(
                        chartArea.Name, AxisName.Y, chartArea.AxisY.ScaleView.ViewMaximum);
                    float y2 = (float)e.ChartGraphics.GetPositionFromAxis(
                        chartArea.Name, AxisName.Y, chartArea.AxisY.ScaleView.ViewMinimum);

                    //Координаты горизонтальной оси графика
                    float xmin = (float)e.ChartGraphics.GetPositionFromAxis(
                        chartArea.Name, AxisName.X, chartArea.AxisX.ScaleView.ViewMinimum);
                    float xmax = (float)e.ChartGraphics.GetPositionFromAxis(
                        chartArea.Name, AxisName.X, chartArea.AxisX.ScaleView.ViewMaximum);

                    //Если полоса/часть полосы не входит в область вывода графика (с учетом масштабирования - выводим только
                    //область с экрана, игнорируем всю остальную), то пропустить ее отрисовку
                    if (x2 < xmin || x1 > xmax)
                        continue;

                    //Скорректировать координаты в случае выхода границ за область оси
                    if (x1 < xmin)
                        x1 = xmin;

                    if (x2 > xmax)
                        x2 = xmax;

                    RectangleF rect = new RectangleF(x1, y1, x2 - x1, y2 - y1);

                    //In order we place stripline in background need to transform coordinates
                    RectangleF absRect = e.ChartGraphics.GetAbsoluteRectangle(rect);
                    if (indicator.Color.HasValue)
                    {
                        using (SolidBrush brush = new SolidBrush(indicator.Color.Value))
                        {
                            graphics.FillRectangle(brush, absRect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Позиционирование трекбара при установке прямоугольного окна визирования
        /// </summary>
        private void SetTrackBarPosition(double cursorPosition)
        {
            if (double.IsNaN(cursorPosition))
                return;

            var time = DateTime.FromOADate(cursorPosition);

            int position = (int)(time - _from).TotalSeconds;
            if (position > trackBarTime.Maximum)
            {
                position = trackBarTime.Maximum;
            }
            else if (position < trackBarTime.Minimum)
            {
                position = trackBarTime.Minimum;
            }

            trackBarTime.ValueChanged -= trackBarTime_ValueChanged;
            trackBarTime.Value = position;
            _trackLayer.CurrentTime = _from.AddSeconds(position);
            trackBarTime.ValueChanged += trackBarTime_ValueChanged;
        }

        /// <summary>
        /// Переместить область визирования в случае, когда курсор/визирующее окно находится за пределами
        /// отображаемой части графика
        /// </summary>
        private void SetView()
        {
            var chartArea = chart.ChartAreas[0];
            var axisX = chartArea.AxisX;
            var scaleView = axisX.ScaleView;

            if (!scaleView.IsZoomed)
                return;

            var direction = scaleView.ViewMaximum - scaleView.ViewMinimum;

            double? newPosition = null;

            if (chartArea.CursorX.Position < scaleView.Position)
            {
                newPosition = chartArea.CursorX.Position - direction / 2;
            }
            else if (chartArea.CursorX.Position > scaleView.Position + direction)
            {
                newPosition = chartArea.CursorX.Position - direction / 2;
            }

            if (newPosition == null)
                return;

            if (DateTime.FromOADate(newPosition.Value) < _from)
            {
                newPosition = _from.ToOADate();
            }
            else if (DateTime.FromOADate(newPosition.Value + direction) > _till)
            {
                newPosition = _till.ToOADate() - direction;
            }

            scaleView.Position = newPosition.Value;
        }

        /// <summary>
        /// Задать значения для корл логенды
        /// </summary>
        private void SetLegendItemValues(double cursorPosition)
        {
            // A NaN cursor position clears the value cell of every custom legend item.
            if (double.IsNaN(cursorPosition))
            {
                foreach (var legendItem in chart.Legends["Default"].CustomItems)
                {
                    legendItem.Cells[2].Text = "";
                }
            }
            else
            {
                // For each line-indicator legend item, the shown value is the last one at or
                // before the cursor time, formatted with the indicator's Format string. With
                // values 5 at 10:00 and 7 at 10:05, a cursor at 10:03 shows 5. A cursor before the
                // first value shows nothing.
                DateTime position = DateTime.FromOADate(cursorPosition);
                foreach (var legendItem in chart.Legends["Default"].CustomItems)
                {
                    LineIndicator indicator = legendItem.Tag as LineIndicator;
                    if (indicator == null)
                    {
                        continue;
                    }

                    var value = indicator.Values.OrderBy(v => v.Time).TakeWhile(v => v.Time <= position).Select(v => new { Value = v.Value }).LastOrDefault();
                    legendItem.Cells[2].Text = value != null ? string.Format(indicator.Format, value.Value) : "";
                }
            }
        }

        /// <summary>
        /// Enables a scale break on the given axis with no break line drawn, a spacing of 1, a
        /// collapsible space threshold of 25 and automatic start-from-zero.
        /// </summary>
        private static void EnableScaleBreak(Axis axis)
        {
            axis.ScaleBreakStyle.Enabled = true;
            axis.ScaleBreakStyle.BreakLineStyle = BreakLineStyle.None;
            axis.ScaleBreakStyle.Spacing = 1;
            axis.ScaleBreakStyle.CollapsibleSpaceThreshold = 25;
            axis.ScaleBreakStyle.StartFromZero = StartFromZero.Auto;
        }

        #endregion

        /// <summary>
        /// Common path for every position change except SetTrackBarPosition. It turns the trackbar
        /// value into a time, sets the track layer's current time, moves the chart cursor, scrolls
        /// a zoomed chart to keep the cursor in view and refreshes the legend values.
        /// </summary>
        private void trackBarTime_ValueChanged(object sender, EventArgs e)
        {
            var time = _from.AddSeconds(trackBarTime.Value);
            var cursorPosition = time.ToOADate();

            _trackLayer.CurrentTime = time;

            var chartArea = chart.ChartAreas[0];
            chartArea.CursorX.Position = cursorPosition;

            SetView();
            SetLegendItemValues(cursorPosition);
        }

        /// <summary>
        /// The components container holds the playback timer, so disposing it stops and releases
        /// the timer before the base class disposes the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
