/*
 * Shows a modal picker that renders each SVG markup string from the given dictionary as a 32-pixel
 * bitmap and lists it under its key. When the form loads, entries are sorted by key. Each one is
 * drawn into the shared image list under its key, and a list item pointing at that image key is
 * added with the key as its Tag. SelectedIcon reads that Tag back. OK stays disabled until an item
 * is selected, and a double click on a selection closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Svg;

namespace Dalrilin.UI
{
    /// <summary>
    /// Диалоговое окно выбора значка из набора SVG (ключ - имя значка, значение - разметка SVG)
    /// </summary>
    public class FormIcons : Form
    {
        private const int IconSize = 32;

        private readonly IDictionary<string, string> _icons;

        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private Button buttonOk;
        private ListView listViewIcons;
        private ImageList imageList;

        /// <summary>
        /// Ключ выбранного значка; null, пока ничего не выбрано
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string SelectedIcon => listViewIcons.SelectedItems.Count > 0 ? (string)listViewIcons.SelectedItems[0].Tag : null;

        public FormIcons(IDictionary<string, string> icons)
        {
            // A null dictionary is rejected before any control exists, since the Load handler
            // enumerates it.
            _icons = icons ?? throw new ArgumentNullException(nameof(icons));
            InitializeComponent();
        }

        private void FormIcons_Load(object sender, EventArgs e)
        {
            listViewIcons.BeginUpdate();
            // Sorting by key fixes the display order whatever order the dictionary enumerates in.
            foreach (var icon in _icons.OrderBy(i => i.Key))
            {
                var doc = SvgDocument.FromSvg<SvgDocument>(icon.Value);
                // Replaces the root document fill with an opaque colour (alpha forced to 255), so
                // the icons draw in one colour.
                doc.Fill = new SvgColourServer(Color.FromArgb(255, Color.FromArgb(327286)));
                // The image is stored under the dictionary key so that the item below can refer to
                // it by key.
                imageList.Images.Add(icon.Key, doc.Draw(IconSize, IconSize));
                // The item text is empty, so the tooltip is the only place the key is shown; the
                // Tag is what SelectedIcon returns.
                listViewIcons.Items.Add(new ListViewItem(string.Empty, icon.Key) { Tag = icon.Key, ToolTipText = icon.Key });
            }
            listViewIcons.EndUpdate();
        }

        private void listViewIcons_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonOk.Enabled = listViewIcons.SelectedItems.Count > 0;
        }

        private void listViewIcons_DoubleClick(object sender, EventArgs e)
        {
            if (listViewIcons.SelectedItems.Count > 0)
            {
                // Setting DialogResult closes the modal form just as the OK button would.
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.listViewIcons = new ListView();
            this.imageList = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(297, 277);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new Point(216, 277);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "ОК";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new Size(IconSize, IconSize);
            this.imageList.TransparentColor = Color.Transparent;
            // 
            // listViewIcons
            // 
            this.listViewIcons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewIcons.HideSelection = false;
            this.listViewIcons.LargeImageList = this.imageList;
            this.listViewIcons.Location = new Point(12, 12);
            this.listViewIcons.MultiSelect = false;
            this.listViewIcons.Name = "listViewIcons";
            this.listViewIcons.ShowItemToolTips = true;
            this.listViewIcons.Size = new Size(360, 259);
            this.listViewIcons.TabIndex = 0;
            this.listViewIcons.UseCompatibleStateImageBehavior = false;
            this.listViewIcons.SelectedIndexChanged += new EventHandler(this.listViewIcons_SelectedIndexChanged);
            this.listViewIcons.DoubleClick += new EventHandler(this.listViewIcons_DoubleClick);
            // 
            // FormIcons
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 312);
            this.Controls.Add(this.listViewIcons);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 250);
            this.Name = "FormIcons";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Значки";
            this.Load += new EventHandler(this.FormIcons_Load);
            this.ResumeLayout(false);
        }
    }
}
