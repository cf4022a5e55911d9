namespace Dalrilin.UI.Track
{
    partial class FormVesselTrack
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVesselTrack));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.tableLayoutPanelChart = new System.Windows.Forms.TableLayoutPanel();
            this.toolStripChartSettings = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxView = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.expandableSplitterChart = new Stimulsoft.Controls.Win.DotNetBar.ExpandableSplitter();
            this.tableLayoutPanelMap = new System.Windows.Forms.TableLayoutPanel();
            this.panelPlayer = new Dalrilin.UI.Controls.PanelEx();
            this.tableLayoutPanelPlayer = new System.Windows.Forms.TableLayoutPanel();
            this.buttonPrevious = new Dalrilin.UI.Controls.SplitButton();
            this.trackBarTime = new System.Windows.Forms.TrackBar();
            this.domainUpDownPlaySpeed = new System.Windows.Forms.DomainUpDown();
            this.buttonLast = new Dalrilin.UI.Controls.SplitButton();
            this.buttonFirst = new Dalrilin.UI.Controls.SplitButton();
            this.buttonPlay = new Dalrilin.UI.Controls.SplitButton();
            this.buttonNext = new Dalrilin.UI.Controls.SplitButton();
            this.buttonChart = new Dalrilin.UI.Controls.SplitButton();
            this.buttonShowMarkers = new Dalrilin.UI.Controls.SplitButton();
            this.mapControlManager = new Dalrilin.GIS.Controls.MapControlManager();
            this.timerTrack = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tableLayoutPanelChart.SuspendLayout();
            this.toolStripChartSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.tableLayoutPanelMap.SuspendLayout();
            this.panelPlayer.SuspendLayout();
            this.tableLayoutPanelPlayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTime)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelChart
            // 
            this.tableLayoutPanelChart.ColumnCount = 1;
            this.tableLayoutPanelChart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelChart.Controls.Add(this.toolStripChartSettings, 0, 0);
            this.tableLayoutPanelChart.Controls.Add(this.chart, 0, 1);
            this.tableLayoutPanelChart.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelChart.Location = new System.Drawing.Point(0, 339);
            this.tableLayoutPanelChart.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelChart.Name = "tableLayoutPanelChart";
            this.tableLayoutPanelChart.RowCount = 2;
            this.tableLayoutPanelChart.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelChart.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelChart.Size = new System.Drawing.Size(1065, 300);
            this.tableLayoutPanelChart.TabIndex = 3;
            // 
            // toolStripChartSettings
            // 
            this.toolStripChartSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStripChartSettings.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripChartSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxView,
            this.toolStripSeparator,
            this.toolStripButtonSave});
            this.toolStripChartSettings.Location = new System.Drawing.Point(0, 0);
            this.toolStripChartSettings.Name = "toolStripChartSettings";
            this.toolStripChartSettings.Size = new System.Drawing.Size(1065, 25);
            this.toolStripChartSettings.TabIndex = 1;
            this.toolStripChartSettings.Text = "toolStrip1";
            // 
            // toolStripComboBoxView
            // 
            this.toolStripComboBoxView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxView.Name = "toolStripComboBoxView";
            this.toolStripComboBoxView.Size = new System.Drawing.Size(300, 25);
            this.toolStripComboBoxView.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxView_SelectedIndexChanged);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSave.Text = "Сохранить как PNG";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // chart
            // 
            this.chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chart.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.Text;
            this.chart.BackColor = System.Drawing.Color.Black;
            chartArea1.AxisX.IsMarginVisible = false;
            chartArea1.AxisX.LabelStyle.ForeColor = System.Drawing.Color.White;
            chartArea1.AxisX.LineColor = System.Drawing.Color.White;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightSlateGray;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisX.MajorTickMark.LineColor = System.Drawing.Color.White;
            chartArea1.AxisX.MinorGrid.LineColor = System.Drawing.Color.LightSlateGray;
            chartArea1.AxisX.MinorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisX.MinorTickMark.LineColor = System.Drawing.Color.White;
            chartArea1.AxisX.ScrollBar.BackColor = System.Drawing.SystemColors.Control;
            chartArea1.AxisX.ScrollBar.ButtonColor = System.Drawing.SystemColors.ScrollBar;
            chartArea1.AxisX.ScrollBar.LineColor = System.Drawing.Color.Black;
            chartArea1.AxisY.LabelStyle.ForeColor = System.Drawing.Color.White;
            chartArea1.AxisY.LineColor = System.Drawing.Color.White;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightSlateGray;
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY.MajorTickMark.LineColor = System.Drawing.Color.White;
            chartArea1.AxisY.MinorGrid.LineColor = System.Drawing.Color.LightSlateGray;
            chartArea1.AxisY.MinorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY.MinorTickMark.LineColor = System.Drawing.Color.White;
            chartArea1.AxisY2.LabelStyle.ForeColor = System.Drawing.Color.White;
            chartArea1.AxisY2.LineColor = System.Drawing.Color.White;
            chartArea1.AxisY2.MajorGrid.LineColor = System.Drawing.Color.LightSlateGray;
            chartArea1.AxisY2.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY2.MajorTickMark.LineColor = System.Drawing.Color.White;
            chartArea1.AxisY2.MinorGrid.LineColor = System.Drawing.Color.LightSlateGray;
            chartArea1.AxisY2.MinorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY2.MinorTickMark.LineColor = System.Drawing.Color.White;
            chartArea1.BackColor = System.Drawing.Color.Black;
            chartArea1.Name = "Default";
            this.chart.ChartAreas.Add(chartArea1);
            legend1.BackColor = System.Drawing.Color.Transparent;
            legend1.DockedToChartArea = "Default";
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Top;
            legend1.ForeColor = System.Drawing.Color.White;
            legend1.IsDockedInsideChartArea = false;
            legend1.Name = "Default";
            this.chart.Legends.Add(legend1);
            this.chart.Location = new System.Drawing.Point(3, 28);
            this.chart.Name = "chart";
            this.chart.Size = new System.Drawing.Size(1059, 269);
            this.chart.TabIndex = 2;
            this.chart.PrePaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.chart_PrePaint);
            this.chart.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.chart_MouseDoubleClick);
            this.chart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chart_MouseDown);
            this.chart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart_MouseMove);
            // 
            // expandableSplitterChart
            // 
            this.expandableSplitterChart.BackColor2 = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitterChart.BackColor2SchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitterChart.BackColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandableSplitterChart.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.expandableSplitterChart.Expandable = false;
            this.expandableSplitterChart.ExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitterChart.ExpandFillColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitterChart.ExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitterChart.ExpandLineColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitterChart.GripDarkColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitterChart.GripDarkColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitterChart.GripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.expandableSplitterChart.GripLightColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.BarBackground;
            this.expandableSplitterChart.HotBackColor = System.Drawing.Color.FromArgb(252, 151, 61);
            this.expandableSplitterChart.HotBackColor2 = System.Drawing.Color.FromArgb(255, 184, 94);
            this.expandableSplitterChart.HotBackColor2SchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this.expandableSplitterChart.HotBackColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this.expandableSplitterChart.HotExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitterChart.HotExpandFillColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitterChart.HotExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitterChart.HotExpandLineColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitterChart.HotGripDarkColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitterChart.HotGripDarkColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitterChart.HotGripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.expandableSplitterChart.HotGripLightColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.BarBackground;
            this.expandableSplitterChart.Location = new System.Drawing.Point(0, 333);
            this.expandableSplitterChart.Name = "expandableSplitterChart";
            this.expandableSplitterChart.Size = new System.Drawing.Size(1065, 6);
            this.expandableSplitterChart.Style = Stimulsoft.Controls.Win.DotNetBar.eSplitterStyle.Office2007;
            this.expandableSplitterChart.TabIndex = 8;
            this.expandableSplitterChart.TabStop = false;
            // 
            // tableLayoutPanelMap
            // 
            this.tableLayoutPanelMap.ColumnCount = 1;
            this.tableLayoutPanelMap.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMap.Controls.Add(this.panelPlayer, 0, 1);
            this.tableLayoutPanelMap.Controls.Add(this.mapControlManager, 0, 0);
            this.tableLayoutPanelMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMap.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMap.Name = "tableLayoutPanelMap";
            this.tableLayoutPanelMap.RowCount = 2;
            this.tableLayoutPanelMap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMap.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMap.Size = new System.Drawing.Size(1065, 333);
            this.tableLayoutPanelMap.TabIndex = 9;
            // 
            // panelPlayer
            // 
            this.panelPlayer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPlayer.BorderSide = System.Windows.Forms.ToolStripStatusLabelBorderSides.Top;
            this.panelPlayer.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.panelPlayer.Controls.Add(this.tableLayoutPanelPlayer);
            this.panelPlayer.Location = new System.Drawing.Point(0, 299);
            this.panelPlayer.Margin = new System.Windows.Forms.Padding(0);
            this.panelPlayer.Name = "panelPlayer";
            this.panelPlayer.Padding = new System.Windows.Forms.Padding(1);
            this.panelPlayer.Size = new System.Drawing.Size(1065, 34);
            this.panelPlayer.TabIndex = 2;
            // 
            // tableLayoutPanelPlayer
            // 
            this.tableLayoutPanelPlayer.ColumnCount = 9;
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelPlayer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelPlayer.Controls.Add(this.buttonPrevious, 0, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.trackBarTime, 5, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.domainUpDownPlaySpeed, 6, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.buttonLast, 4, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.buttonFirst, 0, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.buttonPlay, 2, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.buttonNext, 3, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.buttonChart, 8, 0);
            this.tableLayoutPanelPlayer.Controls.Add(this.buttonShowMarkers, 7, 0);
            this.tableLayoutPanelPlayer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelPlayer.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanelPlayer.Name = "tableLayoutPanelPlayer";
            this.tableLayoutPanelPlayer.RowCount = 1;
            this.tableLayoutPanelPlayer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPlayer.Size = new System.Drawing.Size(1063, 32);
            this.tableLayoutPanelPlayer.TabIndex = 13;
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonPrevious.CheckOnClick = false;
            this.buttonPrevious.Image = global::Dalrilin.Properties.Resources.prev_point;
            this.buttonPrevious.Location = new System.Drawing.Point(45, 4);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.ShowDropDown = false;
            this.buttonPrevious.Size = new System.Drawing.Size(30, 23);
            this.buttonPrevious.TabIndex = 22;
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            // 
            // trackBarTime
            // 
            this.trackBarTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarTime.AutoSize = false;
            this.trackBarTime.LargeChange = 60;
            this.trackBarTime.Location = new System.Drawing.Point(203, 4);
            this.trackBarTime.Name = "trackBarTime";
            this.trackBarTime.Size = new System.Drawing.Size(667, 23);
            this.trackBarTime.TabIndex = 11;
            this.trackBarTime.TickFrequency = 3600;
            this.trackBarTime.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarTime.ValueChanged += new System.EventHandler(this.trackBarTime_ValueChanged);
            // 
            // domainUpDownPlaySpeed
            // 
            this.domainUpDownPlaySpeed.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.domainUpDownPlaySpeed.BackColor = System.Drawing.SystemColors.Window;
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
            this.domainUpDownPlaySpeed.Location = new System.Drawing.Point(877, 6);
            this.domainUpDownPlaySpeed.Name = "domainUpDownPlaySpeed";
            this.domainUpDownPlaySpeed.ReadOnly = true;
            this.domainUpDownPlaySpeed.Size = new System.Drawing.Size(82, 20);
            this.domainUpDownPlaySpeed.TabIndex = 13;
            // 
            // buttonLast
            // 
            this.buttonLast.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLast.CheckOnClick = false;
            this.buttonLast.Image = global::Dalrilin.Properties.Resources.last_record;
            this.buttonLast.Location = new System.Drawing.Point(165, 4);
            this.buttonLast.Name = "buttonLast";
            this.buttonLast.ShowDropDown = false;
            this.buttonLast.Size = new System.Drawing.Size(30, 23);
            this.buttonLast.TabIndex = 19;
            this.buttonLast.Text = "Переход в конец трека";
            this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
            // 
            // buttonFirst
            // 
            this.buttonFirst.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonFirst.CheckOnClick = false;
            this.buttonFirst.Image = global::Dalrilin.Properties.Resources.first_record;
            this.buttonFirst.Location = new System.Drawing.Point(5, 4);
            this.buttonFirst.Name = "buttonFirst";
            this.buttonFirst.ShowDropDown = false;
            this.buttonFirst.Size = new System.Drawing.Size(30, 23);
            this.buttonFirst.TabIndex = 17;
            this.buttonFirst.Click += new System.EventHandler(this.buttonFirst_Click);
            // 
            // buttonPlay
            // 
            this.buttonPlay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonPlay.CheckOnClick = false;
            this.buttonPlay.Image = global::Dalrilin.Properties.Resources.play;
            this.buttonPlay.Location = new System.Drawing.Point(85, 4);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.ShowDropDown = false;
            this.buttonPlay.Size = new System.Drawing.Size(30, 23);
            this.buttonPlay.TabIndex = 18;
            this.buttonPlay.Tag = "Play";
            this.buttonPlay.Text = "Воспроизведение";
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonNext.CheckOnClick = false;
            this.buttonNext.Image = global::Dalrilin.Properties.Resources.next_point;
            this.buttonNext.Location = new System.Drawing.Point(125, 4);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.ShowDropDown = false;
            this.buttonNext.Size = new System.Drawing.Size(30, 23);
            this.buttonNext.TabIndex = 23;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonChart
            // 
            this.buttonChart.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonChart.Checked = true;
            this.buttonChart.Image = global::Dalrilin.Properties.Resources.graph1_16x16;
            this.buttonChart.Location = new System.Drawing.Point(1018, 4);
            this.buttonChart.Name = "buttonChart";
            this.buttonChart.ShowDropDown = false;
            this.buttonChart.Size = new System.Drawing.Size(30, 23);
            this.buttonChart.TabIndex = 15;
            this.buttonChart.CheckedChanged += new System.EventHandler(this.buttonChart_CheckedChanged);
            // 
            // buttonShowMarkers
            // 
            this.buttonShowMarkers.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonShowMarkers.Image = global::Dalrilin.Properties.Resources.information16x16;
            this.buttonShowMarkers.Location = new System.Drawing.Point(968, 4);
            this.buttonShowMarkers.Name = "buttonShowMarkers";
            this.buttonShowMarkers.ShowDropDown = false;
            this.buttonShowMarkers.Size = new System.Drawing.Size(30, 23);
            this.buttonShowMarkers.TabIndex = 24;
            this.buttonShowMarkers.CheckedChanged += new System.EventHandler(this.buttonShowMarkers_CheckedChanged);
            // 
            // mapControlManager
            // 
            this.mapControlManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapControlManager.Location = new System.Drawing.Point(3, 3);
            this.mapControlManager.Name = "mapControlManager";
            this.mapControlManager.Size = new System.Drawing.Size(1059, 293);
            this.mapControlManager.TabIndex = 3;
            this.mapControlManager.MapScaleChanged += new System.EventHandler<Dalrilin.GIS.Controls.ScaleChangedEventArgs>(this.mapControlManager_MapScaleChanged);
            this.mapControlManager.MouseLocationChanged += new System.EventHandler<Dalrilin.GIS.Controls.MouseLocationChangedEventArgs>(this.mapControlManager_MouseLocationChanged);
            ((System.Windows.Forms.Control)this.mapControlManager).Click += new System.EventHandler(this.mapControlManager_Click);
            // 
            // timerTrack
            // 
            this.timerTrack.Interval = 1000;
            this.timerTrack.Tick += new System.EventHandler(this.timerTrack_Tick);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "png";
            this.saveFileDialog.Filter = "PNG (*.png)|*.png|Все файлы (*.*)|*.*";
            // 
            // FormVesselTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1065, 639);
            this.Controls.Add(this.tableLayoutPanelMap);
            this.Controls.Add(this.expandableSplitterChart);
            this.Controls.Add(this.tableLayoutPanelChart);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormVesselTrack";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.Text = "FormVesselTrack";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormVesselTrack_FormClosed);
            this.Shown += new System.EventHandler(this.FormVesselTrack_Shown);
            this.tableLayoutPanelChart.ResumeLayout(false);
            this.tableLayoutPanelChart.PerformLayout();
            this.toolStripChartSettings.ResumeLayout(false);
            this.toolStripChartSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.tableLayoutPanelMap.ResumeLayout(false);
            this.panelPlayer.ResumeLayout(false);
            this.tableLayoutPanelPlayer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTime)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelChart;
        private System.Windows.Forms.ToolStrip toolStripChartSettings;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
        private Stimulsoft.Controls.Win.DotNetBar.ExpandableSplitter expandableSplitterChart;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMap;
        private Dalrilin.UI.Controls.PanelEx panelPlayer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPlayer;
        private Dalrilin.UI.Controls.SplitButton buttonPrevious;
        private System.Windows.Forms.TrackBar trackBarTime;
        private System.Windows.Forms.DomainUpDown domainUpDownPlaySpeed;
        private Dalrilin.UI.Controls.SplitButton buttonLast;
        private Dalrilin.UI.Controls.SplitButton buttonChart;
        private Dalrilin.UI.Controls.SplitButton buttonFirst;
        private Dalrilin.UI.Controls.SplitButton buttonPlay;
        private Dalrilin.UI.Controls.SplitButton buttonNext;
        private Dalrilin.GIS.Controls.MapControlManager mapControlManager;
        private System.Windows.Forms.Timer timerTrack;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private Dalrilin.UI.Controls.SplitButton buttonShowMarkers;
    }
}
