/*
 * Builds one map control per plug-in through MapControlManager.CreateMapControls and keeps them in
 * _maps in the same order as the list box entries. Choosing an entry docks that plug-in's settings
 * page into the right-hand panel. The edit session on the pages is tied to the window's visibility
 * rather than to its lifetime. The form's Dispose also disposes each map's Control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.GIS.Controls;

namespace Dalrilin.UI.Settings
{
    /// <summary>
    /// Настройка карт: lists the map plug-ins and shows the settings page of the chosen one. Every
    /// page is put into edit mode when the window is shown; OK ends the edits and saves each
    /// plug-in's settings, Cancel or closing drops them. The window is only hidden, so the main
    /// form can show it again.
    /// </summary>
    public class FormMapManagment : Form
    {
        /// <summary>
        /// Filled once in the constructor in the same order as listBoxMaps.Items, so a list index
        /// is also an index into this list.
        /// </summary>
        private readonly List<IMapControl> _maps;

        private SplitContainer splitContainer;
        private ListBox listBoxMaps;
        private Label labelDescription;
        private Panel panelSettings;
        private Button buttonOk;
        private Button buttonCancel;

        public FormMapManagment()
        {
            InitializeComponent();

            _maps = MapControlManager.CreateMapControls().ToList();
            listBoxMaps.Items.AddRange(_maps.Select(m => (object) m.MapInfo).ToArray());
            if (listBoxMaps.Items.Count > 0)
                listBoxMaps.SelectedIndex = 0;
        }

        /// <summary>
        /// Null when nothing is selected (index -1), for example when no plug-in was created and
        /// the list is empty.
        /// </summary>
        private SettingsControl SelectedSettingsControl => listBoxMaps.SelectedIndex < 0 ? null : _maps[listBoxMaps.SelectedIndex].SettingsControl;

        private void listBoxMaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first removes the previous plug-in's page, so the panel holds at most one
            // page at a time; the page object stays with its map.
            panelSettings.Controls.Clear();
            var info = listBoxMaps.SelectedItem as MapControlInfo;
            labelDescription.Text = info?.Description;
            var settingsControl = SelectedSettingsControl;
            if (settingsControl == null)
                return;
            settingsControl.Dock = DockStyle.Fill;
            panelSettings.Controls.Add(settingsControl);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Runs on every show, so each reopening of the hidden window starts a new edit session
            // on all pages.
            if (Visible)
                _maps.ForEach(m => m.SettingsControl.BeginEdit());
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            foreach (var map in _maps)
            {
                map.SettingsControl.EndEdit();
                map.Settings.Save();
            }
            Hide();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close goes through FormMapManagment_FormClosing with CloseReason.UserClosing, so
            // Cancel also cancels the edits and only hides the window.
            Close();
        }

        /// <summary>
        /// Closing by the user cancels the edits and only hides the window.
        /// </summary>
        private void FormMapManagment_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes for any other reason, such as application exit, go ahead without cancelling
            // the edits.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            _maps.ForEach(m => m.SettingsControl.CancelEdit());
            Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _maps?.ForEach(m => m.Control.Dispose());
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer = new SplitContainer();
            this.listBoxMaps = new ListBox();
            this.labelDescription = new Label();
            this.panelSettings = new Panel();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer.Location = new Point(12, 12);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.listBoxMaps);
            this.splitContainer.Panel2.Controls.Add(this.panelSettings);
            this.splitContainer.Panel2.Controls.Add(this.labelDescription);
            this.splitContainer.Size = new Size(560, 380);
            this.splitContainer.SplitterDistance = 160;
            this.splitContainer.TabIndex = 0;
            // 
            // listBoxMaps
            // 
            this.listBoxMaps.Dock = DockStyle.Fill;
            this.listBoxMaps.IntegralHeight = false;
            this.listBoxMaps.Name = "listBoxMaps";
            this.listBoxMaps.TabIndex = 0;
            this.listBoxMaps.SelectedIndexChanged += new EventHandler(this.listBoxMaps_SelectedIndexChanged);
            // 
            // labelDescription
            // 
            this.labelDescription.Dock = DockStyle.Top;
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Padding = new Padding(3);
            this.labelDescription.Size = new Size(396, 36);
            // 
            // panelSettings
            // 
            this.panelSettings.Dock = DockStyle.Fill;
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.TabIndex = 1;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new Point(416, 402);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(497, 402);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // FormMapManagment
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(584, 437);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "FormMapManagment";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Карты";
            this.FormClosing += new FormClosingEventHandler(this.FormMapManagment_FormClosing);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
