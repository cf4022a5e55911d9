/*
 * Edits an OSMConfig through the settings-control edit cycle. BeginEdit and CancelEdit copy the
 * config's access mode and map-type list into the radio buttons and checked list. EndEdit writes
 * the control state back into the config. Layers added, removed or checked in the list reach
 * Config only on EndEdit. The delete button is enabled only while the selected item has a
 * non-blank URL format.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GMap.NET;

using Dalrilin.GIS.Controls;
using Dalrilin.UI;

namespace Dalrilin.GIS.OSM.Controls
{
    public partial class OSMSettingsControl : SettingsControl
    {
        /// <summary>
        /// Must be assigned before BeginEdit, CancelEdit or EndEdit, which dereference it without a
        /// null check.
        /// </summary>
        public OSMConfig Config { get; set; }
        public OSMSettingsControl()
        {
            InitializeComponent();
            // The renderer is set after InitializeComponent because toolStrip exists only once
            // that has run.
            this.toolStrip.Renderer = new ToolstripRenderer();            
        }

        public override void BeginEdit()
        {
            // Config.BeginEdit runs before the UI is filled, so a later CancelEdit has a state to
            // go back to.
            this.Config.BeginEdit();
            this.LoadSettings();
        }

        public override void CancelEdit()
        {
            this.Config.CancelEdit();
            // Reloads after the config is reverted so the list and radio buttons show the restored
            // values rather than unsaved edits.
            this.LoadSettings();
        }

        public override void EndEdit()
        {
            // If no radio button is checked, Mode keeps its previous value.
            if (this.radioButtonServerOnly.Checked)
            {
                this.Config.Mode = AccessMode.ServerOnly;
            }
            else if (radioButtonServerAndCache.Checked)
            {
                this.Config.Mode = AccessMode.ServerAndCache;
            }
            else if (this.radioButtonCacheOnly.Checked)
            {
                this.Config.Mode = AccessMode.CacheOnly;
            }

            // Builds new MapTypeSettings objects rather than reusing the list items, copying Id,
            // Name and UrlFormat and taking Use from the check state. With three items and only
            // the second checked, the result has Use false, true, false.
            List<MapTypeSettings> mapList = new List<MapTypeSettings>();
            for (int i = 0; i < this.checkedListBoxMapList.Items.Count; i++)
            {
                MapTypeSettings mapType = (MapTypeSettings)this.checkedListBoxMapList.Items[i];
                MapTypeSettings item = new MapTypeSettings() { Id = mapType.Id, Name = mapType.Name, UrlFormat = mapType.UrlFormat };
                item.Use = this.checkedListBoxMapList.GetItemChecked(i);
                mapList.Add(item);
            }
            // The list is assigned before Config.EndEdit so that the edit is committed with the
            // new map list.
            this.Config.MapTypeSettings = mapList;
            this.Config.EndEdit();
        }

        private void LoadSettings()
        {
            // A Mode outside these three cases leaves the radio buttons as they were.
            switch (this.Config.Mode)
            { 
                case AccessMode.CacheOnly:
                    this.radioButtonCacheOnly.Checked = true;
                    break;
                case AccessMode.ServerAndCache:
                    this.radioButtonServerAndCache.Checked = true;
                    break;
                case AccessMode.ServerOnly:
                    this.radioButtonServerOnly.Checked = true;
                    break;
            }

            this.checkedListBoxMapList.SuspendLayout();
            // Clearing first keeps repeated BeginEdit or CancelEdit calls from duplicating
            // entries.
            this.checkedListBoxMapList.Items.Clear();
            foreach (MapTypeSettings mapType in this.Config.MapTypeSettings)
            {                
                this.checkedListBoxMapList.Items.Add(mapType);                
                if (mapType.Use)
                {
                    // Count - 1 is the index of the item just added.
                    this.checkedListBoxMapList.SetItemChecked(this.checkedListBoxMapList.Items.Count - 1, true);
                }
            }
            this.checkedListBoxMapList.ResumeLayout(true);
        }

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            using (FormLayer form = new FormLayer())
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // A fresh Guid gives the layer its Id; it is added unchecked, so EndEdit
                    // stores it with Use false unless the user checks it.
                    MapTypeSettings mapType = new MapTypeSettings() { Id = Guid.NewGuid(), Name = form.LayerName, UrlFormat = form.LayerUrl };
                    this.checkedListBoxMapList.Items.Add(mapType);
                }
            }
        }

        private void toolStripButtonDel_Click(object sender, EventArgs e)
        {
            object mapType = this.checkedListBoxMapList.SelectedItem;
            if (mapType is MapTypeSettings)
            {
                MapTypeSettings settings = (MapTypeSettings)mapType;
                // Items with a blank UrlFormat are not removed, matching the rule that keeps the
                // delete button disabled for them.
                if (!string.IsNullOrWhiteSpace(settings.UrlFormat))
                {
                    string question = "Вы действительно хотите удалить слой " + settings.Name + "?";
                    DialogResult result = MessageBox.Show(this,
                                                          question,
                                                          "Удалить слой",
                                                          MessageBoxButtons.YesNo,
                                                          MessageBoxIcon.Asterisk,
                                                          MessageBoxDefaultButton.Button2);

                    if (result == DialogResult.Yes)
                    {
                        // Removal affects only the list; Config changes on EndEdit.
                        this.checkedListBoxMapList.Items.Remove(settings);
                    }
                }
            }
        }

        private void checkedListBoxMapList_SelectedIndexChanged(object sender, EventArgs e)
        {
            object mapType = this.checkedListBoxMapList.SelectedItem;
            // No selection or a non-MapTypeSettings item disables the delete button.
            if (mapType is MapTypeSettings)
            {
                MapTypeSettings settings = (MapTypeSettings)mapType;
                if (!string.IsNullOrWhiteSpace(settings.UrlFormat))
                {
                    this.toolStripButtonDel.Enabled = true;
                }
                else
                {
                    this.toolStripButtonDel.Enabled = false;
                }
            }
            else
            {
                this.toolStripButtonDel.Enabled = false;
            }
        }
    }

}
