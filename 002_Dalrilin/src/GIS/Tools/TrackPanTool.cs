/*
 * Adds track-specific mouse and keyboard handling to the map's pan tool; anything it does not
 * handle is passed to the PanTool base. A reference index (ZeroLocationIndex) and the current
 * index on the track layer mark out a segment of the track. The right-click menu and some keys act
 * on that segment: build a report, save it as a line or polygon geofence, or delete its points.
 * Clicks on track markers show a tooltip or a choice menu, and double-clicks raise
 * InformationPointClicked. Several fields carry state between calls: m_marker goes from MouseDown
 * to DoubleClick, m_clickOnCarImage goes from MouseDown to MouseMove and MouseUp, m_mouseLocation
 * goes from MouseMove to KeyDown, and m_shape is drawn by Paint while a geofence dialog is open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using Dalrilin.GIS;
using Dalrilin.GIS.Layers;
using Dalrilin.GIS.Layers.Track;
using Dalrilin.GIS.Layers.Track.Markers;
using Dalrilin.GIS.Shapes;
using Dalrilin.GIS.Tools;
using Dalrilin.UI;
using Dalrilin.UI.Administration;
using Dalrilin.UI.MainView;
using Dalrilin.Reports;
using Dalrilin.Reports.TrackSegment;
using Stimulsoft.Report;
using NLog;
using Point = System.Drawing.Point;

namespace Dalrilin.GIS.Tools
{
    public class TrackPanTool : PanTool
    {
        private const int MaxGeofenceLength = 100000;
        private const int MaxNumberOfNodesInGeofence = 5000;
        /// <summary>
        /// Ratio of straight-line distance between the segment's ends to the distance travelled
        /// along it. At or below this value the segment is treated as a closed loop and offered as
        /// a polygon.
        /// </summary>
        private const double ClosedPolylineThreshold = 0.1;
        /// <summary>
        /// Most markers listed in the left-click choice menu. Any further markers under the cursor
        /// are only counted in one extra item.
        /// </summary>
        private const int MaxMenuItemCount = 9;
        /// <summary>
        /// Screen distance the nearest track segment must be within for a double-click away from a
        /// marker to select a track point.
        /// </summary>
        private const int MaxDoubleClickDistance = 100;

        private static Logger _logger = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// Carries the marker or track point that a click or double-click selected to
        /// InformationPointClicked subscribers.
        /// </summary>
        public class InformationPointClickedEventArgs : EventArgs
        {
            public TrackMarkerBase Point { get; }

            public InformationPointClickedEventArgs(TrackMarkerBase point)
            {
                this.Point = point;
            }
        }

        public event EventHandler<InformationPointClickedEventArgs> InformationPointClicked;

        void OnInformationPointClicked(InformationPointClickedEventArgs e)
        {
            InformationPointClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Preview shape drawn by Paint only while a geofence properties dialog is open. It is
        /// reset to null once the dialog closes.
        /// </summary>
        ShapeBase m_shape;

        /// <summary>
        /// One menu is shared by the left-click marker list and the right-click segment menu, so
        /// each use clears its items before adding new ones.
        /// </summary>
        readonly ContextMenuStrip m_contextMenu = new ContextMenuStrip();
        private readonly ToolStripMenuItem m_tSMenuItemSetZeroLocation = new ToolStripMenuItem();
        private readonly ToolStripMenuItem m_tSMenuItemCancel = new ToolStripMenuItem();
        readonly ToolStripSeparator m_tStripSeparatorReport = new ToolStripSeparator();
        readonly ToolStripMenuItem m_tSMenuItemReport = new ToolStripMenuItem();
        readonly ToolStripSeparator m_tSSeparatorGeofence = new ToolStripSeparator();
        readonly ToolStripMenuItem m_tSMenuItemSaveAsLineGeofence = new ToolStripMenuItem();
        readonly ToolStripMenuItem m_tSMenuItemSaveAsPolygon = new ToolStripMenuItem();

        private readonly IGeofenceRepository m_geofenceRepository;
        private readonly IReportDispatcher m_reportDispatcher;
        private readonly IReportHandlerAggregateService m_reportHandlerAggregateService;
        private readonly MainForm m_formMain;
        private readonly TrackLayerEx m_trackLayer;

        private readonly ToolTip m_tTip = new ToolTip();

        /// <summary>
        /// Set when a left press hits a marker. While it is set, dragging does not pan the map, and
        /// MouseUp clears it.
        /// </summary>
        private bool m_clickOnCarImage;

        /// <summary>
        /// Single marker hit by the latest mouse press, or null. DoubleClick reads it to choose
        /// between raising the event for that marker and searching the track line.
        /// </summary>
        TrackMarkerBase m_marker;
        /// <summary>
        /// Last cursor position seen by MouseMove, which Ctrl+C converts to map coordinates.
        /// </summary>
        private Point m_mouseLocation;

        public TrackPanTool(IUiAggregateService uiAggregateService, IReportDispatcher reportDispatcher,
            IReportHandlerAggregateService reportHandlerAggregateService, MainForm formMain, TrackLayerEx trackLayer,
            EditableLayer editableLayer)
            : base(uiAggregateService, editableLayer)
        {
            // The geofence repository is taken from the shared unit of work, so SaveZones on that
            // unit of work persists what is added here.
            m_geofenceRepository = uiAggregateService.GeofenceUnitOfWork.GeofenceRepository;
            m_reportDispatcher = reportDispatcher;
            m_reportHandlerAggregateService = reportHandlerAggregateService;
            m_formMain = formMain;
            m_trackLayer = trackLayer;

            m_tSMenuItemSetZeroLocation.Text = @"Установить начало отсчёта";
            // ShortcutKeyDisplayString only shows the key text in the menu. Pressing Z and Esc is
            // handled in KeyDown.
            m_tSMenuItemSetZeroLocation.ShortcutKeyDisplayString = "Z";
            m_tSMenuItemSetZeroLocation.Click += _tSMenuItemSetZeroLocation_Click;

            m_tSMenuItemCancel.Text = @"Выйти из режима ""Работа с фрагментом маршрута""";
            m_tSMenuItemCancel.ShortcutKeyDisplayString = "Esc";
            m_tSMenuItemCancel.Click += _tSMenuItemCancel_Click;

            m_tSMenuItemReport.Text = @"Отчет о фрагменте маршрута";
            m_tSMenuItemReport.Click += tSMenuItemReport_Click;

            m_tSMenuItemSaveAsLineGeofence.Text = @"Сохранить как линейную геозону";
            m_tSMenuItemSaveAsLineGeofence.Click += _tSMenuItemSaveAsLineGeofence_Click;

            m_tSMenuItemSaveAsPolygon.Text = @"Сохранить как полигон";
            m_tSMenuItemSaveAsPolygon.Click += _tSMenuItemSaveAsPolygon_Click;
        }

        /// <summary>
        /// async void because it is a menu click handler; exceptions from the report request are
        /// caught below rather than reaching the caller.
        /// </summary>
        private async void tSMenuItemReport_Click(object sender, EventArgs e)
        {
            // Runs only when a reference point is set and differs from the current one, so the
            // segment is never empty.
            if (m_trackLayer.ZeroLocationIndex.HasValue &&
                (m_trackLayer.ZeroLocationIndex.Value != m_trackLayer.CurrentLocationIndex))
            {
                int minimumLocationIndex = Math.Min(m_trackLayer.ZeroLocationIndex.Value, m_trackLayer.CurrentLocationIndex);
                int maximumLocationIndex = Math.Max(m_trackLayer.ZeroLocationIndex.Value, m_trackLayer.CurrentLocationIndex);

                // Takes the half-open range [min, max): the point at the larger index is not
                // included. For example, indices 10 and 4 give points 4 through 9, six in all.
                var points = m_trackLayer.Locations
                    .Skip(minimumLocationIndex)
                    .Take(maximumLocationIndex - minimumLocationIndex)
                    .ToList();

                var equipmentId = m_trackLayer.EquipmentId;
                var lineColor = Color.FromArgb(0, 200, 0);

                var reportTrackLayer = new ReportTrackLayer(@"", equipmentId, lineColor, points);
                // The report layer is added and the track layer disabled so that the snapshot
                // taken by GetBitmap shows only the chosen segment in green.
                reportTrackLayer.SetMap(_map);

                _map.Layers.Add(reportTrackLayer);
                m_trackLayer.Enabled = false;

                Envelope bounds = new Envelope();

                points.ForEach(point => bounds.ExpandToInclude(point.Location.Coordinate));

                // The segment's bounding box is scaled with Zoom before the map view is set to it,
                // so the snapshot frames the whole segment.
                bounds.Zoom(105);
                _map.SetNewArea(bounds);

                var parameters = new TrackSegmentReportParameters()
                {
                    EquipmentId = equipmentId,
                    Points = points.Select(point => (point.Time, point.Speed, point.Race)).ToList(),
                    InitialPosition = points.First().Location,
                    FinalPosition = points.Last().Location,
                    Map = _map.GetBitmap()
                };

                // The map layers are restored before the await, so the map looks normal again
                // while the report is being fetched.
                _map.Layers.Remove(reportTrackLayer);
                m_trackLayer.Enabled = true;

                try
                {
                    // The main form's query counter is raised for the request and lowered in
                    // finally, so it returns to its old value even when Dispatch throws.
                    m_formMain.NumberOfQueries++;
                    var data = await GetReportData(parameters);

                    // A null result from the dispatcher opens no preview and shows no message.
                    if (data != null)
                    {
                        var renderer = new ReportRenderer();
                        StiReport report = renderer.Render(data);

                        var formViewer = new FormShipReportPreview(m_formMain, _uiAggregateService, m_reportDispatcher,
                            m_reportHandlerAggregateService);
                        formViewer.SetReport(report);
                        formViewer.Show(m_formMain.DockPanel);
                    }
                }
                catch (Exception exception)
                {
                    _logger.Warn(exception, "Ошибка при формировании отчета");

                    // Any failure while getting or rendering the report is logged as a warning and
                    // shown to the user as a generic retry message.
                    MessageBox.Show("Не удалось выполнить запрос. Пожалуйста, повторите попытку. При повторном возникновении этой проблемы обратитесь службу поддержки клиентов \"Пример Софт\".", @"Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    m_formMain.NumberOfQueries--;
                }
            }
        }

        /// <summary>
        /// Runs the dispatcher on a thread-pool task so the UI thread stays free while the report
        /// data is built.
        /// </summary>
        private Task<IReportData> GetReportData(ParametersBase parameters)
        {
            return Task.Factory.StartNew(() => m_reportDispatcher.Dispatch(parameters));
        }

        /// <summary>
        /// Clearing the reference index leaves segment mode, and the segment items disappear from
        /// the next right-click menu.
        /// </summary>
        private void _tSMenuItemCancel_Click(object sender, EventArgs e)
        {
            m_trackLayer.ZeroLocationIndex = null;
        }

        private void _tSMenuItemSetZeroLocation_Click(object sender, EventArgs e)
        {
            // Index 0 is treated like "no current point": the reference is cleared rather than set
            // to the first location.
            if (m_trackLayer.CurrentLocationIndex > 0)
            {
                m_trackLayer.ZeroLocationIndex = m_trackLayer.CurrentLocationIndex;
            }
            else
            {
                m_trackLayer.ZeroLocationIndex = null;
            }
        }

        private void _tSMenuItemSaveAsLineGeofence_Click(object sender, EventArgs e)
        {
            // Same segment rule as the report: a reference must be set and differ from the current
            // index, and the range includes the lower index but not the higher.
            if (m_trackLayer.ZeroLocationIndex.HasValue &&
                (m_trackLayer.ZeroLocationIndex.Value != m_trackLayer.CurrentLocationIndex))
            {
                int minimumLocationIndex =
                    Math.Min(m_trackLayer.ZeroLocationIndex.Value, m_trackLayer.CurrentLocationIndex);
                int maximumLocationIndex =
                    Math.Max(m_trackLayer.ZeroLocationIndex.Value, m_trackLayer.CurrentLocationIndex);

                var vectors = m_trackLayer.Locations.Skip(minimumLocationIndex)
                    .Take(maximumLocationIndex - minimumLocationIndex).Select(l => l.Location.Coordinate).ToArray();

                // SRID 4326 marks the coordinates as WGS 84 longitude/latitude.
                var line = new LineString(vectors.ToArray()) { SRID = 4326 };

                var zone = new Geofence()
                {
                    Geometry = line,
                    Type = GeofenceType.Line,
                    Wide = 50
                };

                // Wraps the unsaved zone in a Polyline so Paint can preview it on the map while
                // the modal dialog is open.
                m_shape = new Polyline(_map, System.Windows.Forms.Cursor.Current, zone);

                var userSettings = _uiAggregateService.EquipmentMarkerAggregateService.UserSettings;
                var groups = _uiAggregateService.GeofenceUnitOfWork.GeofenceGroupRepository.GetAll().ToList();

                using (var formProperties = new FormGeofenceProperties(userSettings, groups))
                {
                    // The address text the polyline builds through the geocoder is used as the
                    // default description.
                    formProperties.ZoneDescription = ((Polyline)m_shape).GetPolylineAddress(_uiAggregateService.Geocoder);
                    formProperties.ZoneColor = ShapeBase.DefaultColor;
                    // Color changes in the dialog are applied to the preview zone at once, with a
                    // map refresh. The IsDisposed check skips events raised after the form is
                    // disposed.
                    formProperties.ZoneColorChanged += (s, args) =>
                    {
                        if (formProperties.IsDisposed) return;

                        zone.Color = formProperties.ZoneColor;

                        _map.Refresh();
                    };
                    formProperties.WideName = @"Ширина, м:";
                    formProperties.Wide = zone.Wide;
                    formProperties.WideVisible = true;
                    formProperties.WideChanged += (s, args) =>
                    {
                        // A null width from the dialog is ignored, so the preview keeps its last
                        // valid width.
                        if (formProperties.IsDisposed || formProperties.Wide == null) return;

                        zone.Wide = formProperties.Wide;

                        _map.Refresh();
                    };

                    _map.Refresh();

                    // Only OK saves. The zone is added to the repository, the unit of work saves,
                    // and PerformChanged notifies listeners. On Cancel nothing is stored.
                    if (formProperties.ShowDialog() == DialogResult.OK)
                    {
                        zone.Name = formProperties.ZoneName;
                        zone.Description = formProperties.ZoneDescription;
                        zone.Color = formProperties.ZoneColor;
                        zone.Wide = formProperties.Wide;
                        zone.ParentId = formProperties.GroupId;

                        m_geofenceRepository.Add(zone);

                        _uiAggregateService.GeofenceUnitOfWork.SaveZones();

                        m_geofenceRepository.PerformChanged();
                    }
                }

                // Clears the preview. The shape stops being drawn on the next repaint.
                m_shape = null;
            }
        }

        private void _tSMenuItemSaveAsPolygon_Click(object sender, EventArgs e)
        {
            if (m_trackLayer.ZeroLocationIndex.HasValue &&
                (m_trackLayer.ZeroLocationIndex.Value != m_trackLayer.CurrentLocationIndex))
            {
                int minimumLocationIndex =
                    Math.Min(m_trackLayer.ZeroLocationIndex.Value, m_trackLayer.CurrentLocationIndex);
                int maximumLocationIndex =
                    Math.Max(m_trackLayer.ZeroLocationIndex.Value, m_trackLayer.CurrentLocationIndex);

                var vectors = m_trackLayer.Locations.Skip(minimumLocationIndex)
                    .Take(maximumLocationIndex - minimumLocationIndex).Select(l => l.Location.Coordinate).ToArray();

                // Builds the convex hull of the segment's coordinates to use as the polygon zone.
                var convexHull = new ConvexHull(vectors, new GeometryFactory());

                var hull = convexHull.GetConvexHull();

                // With fewer than three distinct points, or points all on one line, the hull is a
                // point or a line rather than a polygon, and no dialog is shown. For example, a
                // two-point segment gives a line.
                if (!(hull is NetTopologySuite.Geometries.Polygon))
                    return;

                hull.SRID = 4326;

                var zone = new Geofence()
                {
                    Geometry = hull,
                    Type = GeofenceType.Polygon
                };

                m_shape = new Shapes.Polygon(_map, System.Windows.Forms.Cursor.Current, zone);

                var userSettings = _uiAggregateService.EquipmentMarkerAggregateService.UserSettings;
                var groups = _uiAggregateService.GeofenceUnitOfWork.GeofenceGroupRepository.GetAll().ToList();

                using (var formProperties = new FormGeofenceProperties(userSettings, groups))
                {
                    // Polygon zones get their default description from reverse geocoding the hull
                    // itself, and have no width field.
                    formProperties.ZoneDescription = _uiAggregateService.Geocoder.DefaultReverseGeocoding(zone.Geometry);
                    formProperties.ZoneColor = ShapeBase.DefaultColor;
                    formProperties.ZoneColorChanged += (s, args) =>
                    {
                        if (formProperties.IsDisposed) return;

                        zone.Color = formProperties.ZoneColor;

                        _map.Refresh();
                    };
                    formProperties.WideVisible = false;

                    _map.Refresh();

                    if (formProperties.ShowDialog() == DialogResult.OK)
                    {
                        zone.Name = formProperties.ZoneName;
                        zone.Description = formProperties.ZoneDescription;
                        zone.Color = formProperties.ZoneColor;
                        zone.ParentId = formProperties.GroupId;

                        m_geofenceRepository.Add(zone);

                        _uiAggregateService.GeofenceUnitOfWork.SaveZones();

                        m_geofenceRepository.PerformChanged();
                    }
                }

                m_shape = null;
            }
        }

        /// <summary>
        /// Draws the pan tool's normal content first and then any geofence preview on top of it.
        /// </summary>
        public override void Paint(PaintEventArgs e)
        {
            base.Paint(e);

            m_shape?.DrawGeometry(e.Graphics);
        }

        public override void MouseDown(MouseEventArgs e)
        {
            // Reset on every press, so a later double-click reports a marker only if this press
            // hit exactly one.
            m_marker = null;

            if (e.Button == MouseButtons.Left)
            {
                if (
                    m_trackLayer.Enabled)
                {
                    // Hit-tests the visible marker groups and uses the first one that contains the
                    // cursor.
                    TrackGroupMarker markers =
                        m_trackLayer.FirstOrDefault(u => u.IsVisible(e.Location));

                    if (markers != null)
                    {
                        m_clickOnCarImage = true;

                        if (markers.Count() == 1)
                        {
                            using (var graphics = Graphics.FromHwnd(_map.Control.Handle))
                            {
                                var measurement = graphics.MeasureString(markers.ElementAt(0).Text, _map.Control.Font);

                                // The tooltip goes 35 pixels above the cursor, to its right if the
                                // text fits and otherwise shifted left by the text width. For
                                // example, with a map 800 wide, X 700 and text 150 wide, 850 does
                                // not fit, so the tooltip starts at X 550.
                                if (e.X + measurement.Width < _map.Width)
                                    m_tTip.Show(markers.ElementAt(0).Text, _map.Control, e.X, e.Y - 35);
                                else
                                    m_tTip.Show(markers.ElementAt(0).Text, _map.Control, e.X - (int)measurement.Width, e.Y - 35);
                            }

                            m_marker = markers.ElementAt(0);
                        }
                        else if (markers.Count() > 1)
                        {
                            int counter = 0;
                            m_contextMenu.Items.Clear();

                            // Several markers under the cursor are listed in time order, each menu
                            // item tagged with its marker for carToolStrip_Click. For example, 12
                            // markers give 9 items plus "+ 3 …" using the plural form that Case
                            // picks for 3.
                            foreach (TrackMarkerBase marker in markers.OrderBy(u => u.Time))
                            {
                                var toolStripEvent = new ToolStripMenuItem(marker.Text, marker.Image, carToolStrip_Click);
                                toolStripEvent.Tag = marker;
                                m_contextMenu.Items.Add(toolStripEvent);
                                counter++;
                                if (counter == MaxMenuItemCount)
                                    break;
                            }

                            if (markers.Count() > MaxMenuItemCount)
                            {
                                ToolStripMenuItem itemMore = new ToolStripMenuItem(string.Format("+ {0} {1} под курсором", markers.Count() - MaxMenuItemCount, Dalrilin.UI.Converters.ValueSmartConverter.Case(markers.Count() - MaxMenuItemCount, "точка", "точки", "точек")));
                                m_contextMenu.Items.Add(itemMore);
                            }

                            m_contextMenu.Show(_map.Control.PointToScreen(e.Location));
                        }
                    }
                    else
                    {
                        // Presses that hit no marker, or any press while the track layer is
                        // disabled, pan the map as usual.
                        base.MouseDown(e);
                    }
                }
                else
                {
                    base.MouseDown(e);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                m_contextMenu.Items.Clear();
                // -1 means no current location, so there is nothing to set as a reference.
                if (m_trackLayer.CurrentLocationIndex != -1)
                {
                    m_contextMenu.Items.Add(m_tSMenuItemSetZeroLocation);
                }
                if (m_trackLayer.ZeroLocationIndex.HasValue)
                {
                    m_contextMenu.Items.Add(m_tSMenuItemCancel);
                    if (m_trackLayer.ZeroLocationIndex != m_trackLayer.CurrentLocationIndex)
                    {
                        m_contextMenu.Items.Add(m_tStripSeparatorReport);
                        m_contextMenu.Items.Add(m_tSMenuItemReport);

                        int minLocationIndex = Math.Min(m_trackLayer.ZeroLocationIndex.Value,
                            m_trackLayer.CurrentLocationIndex);
                        int maxLocationIndex =
                            Math.Max(m_trackLayer.ZeroLocationIndex.Value, m_trackLayer.CurrentLocationIndex);

                        var points = m_trackLayer.Locations.Skip(minLocationIndex)
                            .Take(maxLocationIndex - minLocationIndex)
                            .ToList();

                        // Compares the distance travelled over the segment with the straight
                        // distance between its ends.
                        var totalRace = points.Sum(l => l.Race);

                        var distance = Length(points.First().Location, points.Last().Location);

                        // For example, 1000 travelled with ends 500 apart gives 0.5, which is
                        // above 0.1, so the line option is offered. Ends 50 apart give 0.05, so
                        // the polygon option is offered.
                        if (distance / totalRace > ClosedPolylineThreshold)
                        {
                            // Line geofences are offered only when the segment is shorter than the
                            // length limit and has fewer nodes than the node limit. Otherwise no
                            // geofence item appears.
                            if (totalRace < MaxGeofenceLength && points.Count < MaxNumberOfNodesInGeofence)
                            {
                                m_contextMenu.Items.Add(m_tSSeparatorGeofence);
                                m_contextMenu.Items.Add(m_tSMenuItemSaveAsLineGeofence);

                                // The item is shown but disabled when the account lacks geofence
                                // edit rights.
                                m_tSMenuItemSaveAsLineGeofence.Enabled = _uiAggregateService.ACL.AccountACL.GeofencesEdit;
                            }
                        }
                        else
                        {
                            m_contextMenu.Items.Add(m_tSSeparatorGeofence);
                            m_contextMenu.Items.Add(m_tSMenuItemSaveAsPolygon);

                            m_tSMenuItemSaveAsPolygon.Enabled = _uiAggregateService.ACL.AccountACL.GeofencesEdit;
                        }
                    }
                }

                m_contextMenu.Show(_map.Control.PointToScreen(e.Location));
            }
            else
            {
                base.MouseDown(e);
            }
        }

        /// <summary>
        /// Always records the cursor position, even when the event is passed on, so Ctrl+C copies
        /// where the mouse last was.
        /// </summary>
        public override void MouseMove(MouseEventArgs e)
        {
            m_mouseLocation = e.Location;

            if (e.Button == MouseButtons.None)
            {
                // With no button held, the cursor turns into a hand over markers. Away from them,
                // the default cursor returns, the marker tooltip hides, and the base tool gets the
                // move.
                if (m_trackLayer.Enabled && m_trackLayer.Count(u => u.IsVisible(e.Location)) > 0)
                {
                    _map.Control.Cursor = Cursors.Hand;
                }
                else
                {
                    _map.Control.Cursor = _cursorDefault;
                    m_tTip.Hide(_map.Control);

                    base.MouseMove(e);
                }
            }
            else
            {
                // While dragging, panning is blocked if the press started on a marker.
                if (!m_clickOnCarImage)
                    base.MouseMove(e);
            }
        }

        public override void MouseUp(MouseEventArgs e)
        {
            // A press that started on a marker ends here: the flag clears and the cursor resets,
            // and the base tool never sees the release.
            if (m_clickOnCarImage)
            {
                m_clickOnCarImage = false;
                _map.Control.Cursor = _cursorDefault;
            }
            else
            {
                base.MouseUp(e);
            }
        }

        /// <summary>
        /// A double-click on a single marker raises the event for that marker. Otherwise the click
        /// is matched to the nearest segment of the track line.
        /// </summary>
        public override void DoubleClick(EventArgs e)
        {
            if (m_marker != null)
            {
                OnInformationPointClicked(new InformationPointClickedEventArgs(m_marker));
            }
            else
            {
                // Uses the mouse arguments stored by the base tool and needs at least two
                // locations to form a segment.
                if (_mouseEventArgs.Button == MouseButtons.Left && m_trackLayer.Locations.Count > 1)
                {
                    List<KeyValuePair<int, double>> distances = new List<KeyValuePair<int, double>>();

                    // For each pair of neighbouring points i and i+1, the Distance helper computes
                    // a value from the click point and the two screen positions. The entry is
                    // keyed by i.
                    for (int i = 0; i < m_trackLayer.Locations.Count - 1; i++)
                    {
                        Point point1 = m_trackLayer.Locations[i].ScreenLocation;
                        Point point2 = m_trackLayer.Locations[i + 1].ScreenLocation;

                        distances.Add(new KeyValuePair<int, double>(i,
                            Distance(_mouseEventArgs.Location, point1, point2)));
                    }

                    var neededIndex = distances.OrderBy(d => d.Value).First().Key;

                    // Keys equal list positions, so indexing by the chosen key gets the minimum
                    // entry back. Clicks 100 or more pixels from every segment do nothing.
                    if (distances[neededIndex].Value < MaxDoubleClickDistance)
                    {
                        TrackPoint trackPoint1 = m_trackLayer.Locations[neededIndex];
                        TrackPoint trackPoint2 = m_trackLayer.Locations[neededIndex + 1];

                        // Of the two ends of the nearest segment, the point whose screen position
                        // is closer to the click is reported. A tie picks the second point.
                        if (Length(_mouseEventArgs.Location, trackPoint1.ScreenLocation) <
                            Length(_mouseEventArgs.Location, trackPoint2.ScreenLocation))
                        {
                            OnInformationPointClicked(new InformationPointClickedEventArgs(trackPoint1));
                        }
                        else
                        {
                            OnInformationPointClicked(new InformationPointClickedEventArgs(trackPoint2));
                        }
                    }
                }
            }
        }

        public override void KeyDown(KeyEventArgs e)
        {
            var currentIndex = m_trackLayer.CurrentLocationIndex;

            // KeyData equality matches a bare Z only. Unlike the menu item, it also refuses the
            // last location as a reference.
            if (e.KeyData == Keys.Z)
            {
                if (currentIndex > 0 && currentIndex < m_trackLayer.Locations.Count - 1)
                    m_trackLayer.ZeroLocationIndex = currentIndex;
                else
                    m_trackLayer.ZeroLocationIndex = null;
            }
            else if (e.KeyData == Keys.Escape)
            {
                m_trackLayer.ZeroLocationIndex = null;
            }
            else if (e.Control && (e.KeyCode == Keys.C))
            {
                var coordinates = _map.ScreenToGeo(m_mouseLocation);

                // Copies X and Y with five decimals separated by a semicolon. String.Format uses
                // the current culture, so the decimal separator depends on the user's locale.
                Clipboard.SetText(string.Format("{0:F5};{1:F5}", coordinates.X, coordinates.Y));
            }
            else if (e.Control && e.Alt && e.Shift && (e.KeyCode == Keys.Delete))
            {
                int? firstIndex = m_trackLayer.ZeroLocationIndex;

                // Deletion needs a set reference that differs from the current index and the
                // equipment right to delete messages. Otherwise the key combination does nothing.
                if (firstIndex != null && firstIndex != currentIndex &&
                    _uiAggregateService.ACL.EquipmentACL.MessagesDelete)
                {
                    int minIndex = Math.Min(firstIndex.Value, currentIndex);
                    int maxIndex = Math.Max(firstIndex.Value, currentIndex);

                    var message = "Вы действительно хотите удалить точки трека?";
                    // The confirmation defaults to "No", so pressing Enter does not delete.
                    var result = MessageBox.Show(message, "Удаление точек трека", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.Yes)
                    {
                        try
                        {
                            // The reference is cleared only after DeletePoints succeeds. On
                            // failure the full exception text is shown and the segment stays
                            // selected.
                            m_trackLayer.DeletePoints(minIndex, maxIndex);
                            m_trackLayer.ZeroLocationIndex = null;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format("Ошибка при удалении: {0}{1}", Environment.NewLine, ex), "Удаление точек трека", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }                        
                    }
                }
            }
            else
            {
                base.KeyDown(e);
            }
        }

        /// <summary>
        /// Handles an item from the marker choice menu by raising InformationPointClicked with the
        /// marker stored in the item's Tag.
        /// </summary>
        void carToolStrip_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                var tag = menuItem.Tag as TrackMarkerBase;
                OnInformationPointClicked(new InformationPointClickedEventArgs(tag));
            }
        }
    }
}
