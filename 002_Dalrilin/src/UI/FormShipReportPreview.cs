/*
 * A dockable form that shows a rendered Stimulsoft report and turns clicks on report text cells
 * into track views. The static constructor sets global report options once per process, and
 * SetReport attaches a report and jumps to its first page. When a text component that has both a
 * hyperlink and a tag is clicked, the tag gives an equipment id and a time interval. The equipment
 * is then loaded, and either a vessel track form with ordered views or a plain track form is built
 * and asked to load that interval.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalrilin.Reports;
using Stimulsoft.Report;
using Stimulsoft.Report.Events;
using System.Reflection;
using System.Collections.Generic;
using Dalrilin.UI.Track;
using Dalrilin.Domain.Model;
using Stimulsoft.Report.Components;
using System.IO;
using Newtonsoft.Json.Linq;
using Stimulsoft.Report.Render;
using Dalrilin.GIS.Layers.Track.Views;
using System.Linq;
using Dalrilin.UI.MainView;

namespace Dalrilin.UI
{
    public class FormShipReportPreview : DockFormBase
    {
        private readonly MainForm _formMain;
        private readonly IUiAggregateService _uiAggregateService;
        private readonly IReportDispatcher _reportDispatcher;
        private readonly IReportHandlerAggregateService _reportHandlerAggregateService;
        private IContainer components;
        private StiPreviewControl stiPreviewControl;

        static FormShipReportPreview()
        {
            StiOptions.Appearance.ShowFormsHelp = false;
            try
            {
                // Any failure while loading the localization file is swallowed, so a missing file
                // leaves the default interface strings.
                StiOptions.Localization.Load(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "report_templates\\ru.xml"));
            }
            catch (Exception) { }
            StiOptions.Windows.GlobalGuiStyle = Stimulsoft.Report.StiGlobalGuiStyle.Blue;
        }

        /// <summary>
        /// Показ отчёта
        /// </summary>
        public FormShipReportPreview(MainForm formMain, IUiAggregateService uiAggregateService, IReportDispatcher reportDispatcher, IReportHandlerAggregateService reportHandlerAggregateService)
        {
            _formMain = formMain;
            _uiAggregateService = uiAggregateService;
            _reportDispatcher = reportDispatcher;
            _reportHandlerAggregateService = reportHandlerAggregateService;
            InitializeComponent();
        }

        public void SetReport(StiReport report)
        {
            stiPreviewControl.Report = report;
            stiPreviewControl.FirstPage();
        }

        private void stiPreviewControl_ClickComponent(object sender, EventArgs e)
        {
            var component = sender as StiText;
            // Only StiText cells with both a hyperlink and a tag react, so plain text and other
            // components are ignored.
            if ((component?.HyperlinkValue == null) || (component.TagValue == null)) return;

            // The tag holds "id;start;end" plus an optional flashback time. Empty entries are
            // dropped, so an empty field shifts the later ones left. Parsing uses the current
            // culture and throws on bad values.
            var param = ((string) component.TagValue).Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            if (param.Length < 3) return;
            var equipmentId = int.Parse(param[0]);
            var start = DateTime.Parse(param[1]);
            var end = DateTime.Parse(param[2]);
            DateTime? flashback = null;
            // The flashback is read only with exactly four fields, and a fifth or later field is
            // ignored.
            if (param.Length == 4)
                flashback = DateTime.Parse(param[3]);

            var equipment = _uiAggregateService.EquipmentUnitOfWork.EquipmentRepository.GetById(equipmentId);

            ITrackForm form;
            JToken views;
            // A "views" property on the equipment selects the vessel form, and its absence selects
            // the plain track form.
            if (equipment.Properties.TryGetValue("views", out views))
            {
                var list = new List<ViewBase>();

                var viewGds = views.ToObject<Guid[]>().ToList();
                // Each non-abstract direct subclass of ViewBase is built with the equipment id, so
                // it needs a constructor taking that one argument.
                var types = Assembly.GetAssembly(typeof(ViewBase)).GetTypes().Where(t => !t.IsAbstract);
                foreach (var type in types)
                {
                    if (type.BaseType == null) continue;
                    if (type.BaseType != typeof(ViewBase)) continue;
                    var instance = (ViewBase)Activator.CreateInstance(type, new object[] {equipment.Id});
                    if (viewGds.Contains(instance.Id))
                        list.Add(instance);
                }
                // Views follow the order of the Guids in the property, not the order of the
                // reflected types.
                list = list.OrderBy(v => viewGds.IndexOf(v.Id)).ToList();
                form = new FormVesselTrack(_formMain, _uiAggregateService, _reportDispatcher, _reportHandlerAggregateService, equipment, list);
            }
            else
            {
                form = new FormTrack(_formMain, _uiAggregateService, _reportDispatcher, _reportHandlerAggregateService, equipment);
            }

            // The result isn't awaited, so the handler returns before loading ends.
            form.LoadIntervalAsync(start, end, flashback);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormShipReportPreview));
			this.stiPreviewControl = new Stimulsoft.Report.Render.StiPreviewControl();
			this.SuspendLayout();
			// 
			// stiPreviewControl
			// 
			this.stiPreviewControl.AllowDrop = true;
			this.stiPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.stiPreviewControl.Location = new System.Drawing.Point(0, 0);
			this.stiPreviewControl.Name = "stiPreviewControl";
			this.stiPreviewControl.PageViewMode = Stimulsoft.Report.Viewer.StiPageViewMode.Continuous;
			this.stiPreviewControl.Report = null;
			this.stiPreviewControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.stiPreviewControl.ShowDotMatrixModeButton = false;
			this.stiPreviewControl.ShowEditor = false;
			this.stiPreviewControl.ShowFind = false;
			this.stiPreviewControl.ShowFullScreen = false;
			this.stiPreviewControl.ShowOpen = false;
			this.stiPreviewControl.ShowPageDelete = false;
			this.stiPreviewControl.ShowPageDesign = false;
			this.stiPreviewControl.ShowPageNew = false;
			this.stiPreviewControl.ShowPageSize = false;
			this.stiPreviewControl.ShowParametersButton = false;
			this.stiPreviewControl.ShowResourcesButton = false;
			this.stiPreviewControl.ShowSendEMail = false;
			this.stiPreviewControl.ShowSendEMailDocumentFile = false;
			this.stiPreviewControl.ShowThumbsPanel = false;
			this.stiPreviewControl.ShowZoom = true;
			this.stiPreviewControl.Size = new System.Drawing.Size(637, 491);
			this.stiPreviewControl.TabIndex = 1;
			this.stiPreviewControl.ThumbsPanelEnabled = false;
			this.stiPreviewControl.ClickComponent += new System.EventHandler(this.stiPreviewControl_ClickComponent);
			// 
			// FormShipReportPreview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(637, 491);
			this.Controls.Add(this.stiPreviewControl);
			this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormShipReportPreview";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
			this.TabText = "Отчет";
			this.Text = "Отчет";
			this.ResumeLayout(false);

        }

    }
}
