/*
 * A modal dialog for creating or editing an object group's name, description and optional parent
 * group, returning the trimmed values through Result when OK is accepted. The constructor builds
 * the controls, wires events, fills the fields from the given values or from defaults, and then
 * validates once so the OK button starts in the right state. Every name edit re-runs ValidateForm,
 * which colours the name box and enables or disables OK. The parent is held in _parentId and
 * changed only through SetParentId, which also refreshes the link text from the supplied group
 * list.
 */
using Dalrilin.Domain.Model;
using Dalrilin.UI.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalrilin.UI
{
    public class ObjectGroupEditForm : Form
    {
        /// <summary>
        /// The limit applies to the trimmed name, so " a " becomes "a" with length 1 and is
        /// rejected.
        /// </summary>
        const int MinNameLength = 2;
        const string ParentNotSetText = "(не задано)";
        private static readonly Color ValidTextColor = SystemColors.WindowText;
        private static readonly Color InvalidTextColor = Color.Red;

        private readonly IList<ObjectGroup> _groups;
        private int? _parentId;
        /// <summary>
        /// Set while the Apply methods write the text boxes. Those writes raise TextChanged, and
        /// this flag makes ValidateForm return true without touching the UI.
        /// </summary>
        private bool _isUpdating;

        /// <summary>
        /// Stays null unless OK is clicked with a valid form, so a cancelled dialog leaves it null.
        /// </summary>
        public GroupEditValues Result { get; private set; }

        public ObjectGroupEditForm() : this((GroupEditValues)null) { }

        public ObjectGroupEditForm(IList<ObjectGroup> groups) : this((GroupEditValues)null, groups) { }

        public ObjectGroupEditForm(GroupEditValues initial) : this(initial, null) { }

        /// <summary>
        /// An object initializer assigns this only after the constructor returns. The validation
        /// run inside the constructor therefore uses this accept-all default, and later edits use
        /// the assigned check.
        /// </summary>
        public Func<string, bool> IsGroupNameUnique { get; set; } = (_) => true;

        /// <summary>
        /// InitName wires TextChanged before the Apply methods set the text, which is why those
        /// methods guard with _isUpdating. Without groups, SetParentId still stores
        /// initial.ParentId while the link stays hidden, so that value returns unchanged in Result.
        /// </summary>
        private ObjectGroupEditForm(GroupEditValues initial, IList<ObjectGroup> groups)
        {
            _groups = groups;

            InitializeComponent();
            InitName();
            InitParentGroup();

            if (initial != null)
            {
                this.Text = string.IsNullOrWhiteSpace(initial.Name) ? "Редактирование группы" : "Группа — " + initial.Name;
                ApplyValuesToUi(initial);
            }
            else
            {
                this.Text = "Новая группа";
                ApplyDefaultsToUi();
            }

            ValidateForm();

            Shown += (_, __) =>
            {
                nameTextBox.Select();
            };
        }

        private void InitName()
        {
            nameTextBox.TextChanged += (_, __) => ValidateForm();
            // SelectAll is queued with BeginInvoke so it runs after the focus change finishes.
            // Otherwise a mouse click could overwrite the selection.
            nameTextBox.Enter += (s, _) =>
            {
                ((TextBox)s).BeginInvoke(new Action(((TextBox)s).SelectAll));
            };
        }

        private void InitParentGroup()
        {
            // With a null or empty list, the parent row is hidden and no link or menu handlers are
            // attached.
            var hasGroups = _groups != null && _groups.Count > 0;
            parentGroupLabel.Visible = hasGroups;
            parentGroupLink.Visible = hasGroups;

            if (!hasGroups)
            {
                _parentId = null;
                return;
            }

            parentGroupLink.Text = ParentNotSetText;
            parentGroupLink.LinkClicked += ParentGroupLink_LinkClicked;
            parentGroupLink.MouseUp += ParentGroupLink_MouseUp;
            removeFromGroupMenuItem.Click += (_, __) =>
            {
                SetParentId(null);
                ValidateForm();
            };
        }

        private void ParentGroupLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (_groups == null || _groups.Count == 0)
            {
                return;
            }

            using (var form = new ObjectGroupSelectForm(_groups) { Multiselect = false })
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                var selected = form.GetSelectedGroups();
                // Only the first selected id is used. An empty selection clears the parent.
                SetParentId(selected.Any() ? (int?)selected.First() : null);
                ValidateForm();
            }
        }

        private void ParentGroupLink_MouseUp(object sender, MouseEventArgs e)
        {
            // The context menu opens only when a parent is set, so "remove from group" never
            // appears with nothing to remove.
            if (e.Button != MouseButtons.Right || !_parentId.HasValue)
            {
                return;
            }

            groupMenu.Show(parentGroupLink, e.Location);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!ValidateForm())
            {
                return;
            }

            Result = ReadValuesFromUi();

            DialogResult = DialogResult.OK;
        }

        private void ApplyDefaultsToUi()
        {
            try
            {
                _isUpdating = true;
                nameTextBox.Text = "";
                descriptionTextBox.Text = "";
                SetParentId(null);
            }
            finally
            {
                _isUpdating = false;
            }
        }

        private void ApplyValuesToUi(GroupEditValues values)
        {
            try
            {
                _isUpdating = true;
                nameTextBox.Text = values.Name ?? "";
                descriptionTextBox.Text = values.Description ?? "";
                SetParentId(values.ParentId);
            }
            finally
            {
                _isUpdating = false;
            }
        }

        private GroupEditValues ReadValuesFromUi()
        {
            return new GroupEditValues
            {
                ParentId = _parentId,
                Name = (nameTextBox.Text ?? "").Trim(),
                Description = (descriptionTextBox.Text ?? "").Trim()
            };
        }

        private bool ValidateForm()
        {
            if (_isUpdating)
            {
                return true;
            }

            // The check is repeated here so that clicking OK cannot bypass it. A name of two or
            // more characters that IsGroupNameUnique rejects still disables OK.
            var nameText = (nameTextBox.Text ?? "").Trim();
            var isValid = nameText.Length >= MinNameLength
                          && IsGroupNameUnique(nameText);
            nameTextBox.ForeColor = isValid ? ValidTextColor : InvalidTextColor;
            okButton.Enabled = isValid;
            return isValid;
        }

        private void SetParentId(int? parentId)
        {
            _parentId = parentId;
            UpdateParentLinkText();
        }

        private void UpdateParentLinkText()
        {
            if (_groups == null || _groups.Count == 0)
            {
                return;
            }

            // An id that matches no group shows the not-set text while _parentId keeps its value.
            // For example, _parentId 5 with no group 5 shows "(не задано)", but ParentId 5 is
            // still returned.
            var parent = _groups?.FirstOrDefault(g => g.Id == _parentId);
            parentGroupLink.Text = parent?.Name ?? ParentNotSetText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout has three rows: name, parent link and a stretching multiline description. OK
        /// starts disabled until ValidateForm runs, and the Escape key closes the dialog through
        /// CancelButton without setting Result.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            cancelButton = new Button();
            okButton = new Button();
            rootLayout = new TableLayoutPanel();
            parentGroupLabel = new Label();
            descriptionTextBox = new TextBox();
            descriptionLabel = new Label();
            nameLabel = new Label();
            nameTextBox = new TextBox();
            parentGroupLink = new LinkLabel();
            groupMenu = new ContextMenuStrip(components);
            removeFromGroupMenuItem = new ToolStripMenuItem();
            rootLayout.SuspendLayout();
            groupMenu.SuspendLayout();
            SuspendLayout();
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(397, 286);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Отмена";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Enabled = false;
            okButton.Location = new Point(316, 286);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = "ОК";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            // 
            // rootLayout
            // 
            rootLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rootLayout.ColumnCount = 2;
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            rootLayout.Controls.Add(parentGroupLabel, 0, 1);
            rootLayout.Controls.Add(descriptionTextBox, 1, 2);
            rootLayout.Controls.Add(descriptionLabel, 0, 2);
            rootLayout.Controls.Add(nameLabel, 0, 0);
            rootLayout.Controls.Add(nameTextBox, 1, 0);
            rootLayout.Controls.Add(parentGroupLink, 1, 1);
            rootLayout.Location = new Point(12, 12);
            rootLayout.Name = "rootLayout";
            rootLayout.RowCount = 3;
            rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            rootLayout.RowStyles.Add(new RowStyle());
            rootLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            rootLayout.Size = new Size(460, 268);
            rootLayout.TabIndex = 0;
            // 
            // parentGroupLabel
            // 
            parentGroupLabel.Anchor = AnchorStyles.Left;
            parentGroupLabel.AutoSize = true;
            parentGroupLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            parentGroupLabel.Location = new Point(3, 38);
            parentGroupLabel.Margin = new Padding(3, 8, 3, 9);
            parentGroupLabel.Name = "parentGroupLabel";
            parentGroupLabel.Size = new Size(42, 13);
            parentGroupLabel.TabIndex = 59;
            parentGroupLabel.Text = "Группа";
            parentGroupLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // descriptionTextBox
            // 
            descriptionTextBox.AcceptsReturn = true;
            descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            descriptionTextBox.Location = new Point(103, 63);
            descriptionTextBox.Multiline = true;
            descriptionTextBox.Name = "descriptionTextBox";
            descriptionTextBox.Size = new Size(354, 202);
            descriptionTextBox.TabIndex = 1;
            // 
            // descriptionLabel
            // 
            descriptionLabel.AutoSize = true;
            descriptionLabel.Location = new Point(3, 63);
            descriptionLabel.Margin = new Padding(3);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new Size(57, 13);
            descriptionLabel.TabIndex = 4;
            descriptionLabel.Text = "Описание";
            descriptionLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nameLabel
            // 
            nameLabel.Anchor = AnchorStyles.Left;
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(3, 8);
            nameLabel.Margin = new Padding(3, 6, 3, 6);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new Size(57, 13);
            nameLabel.TabIndex = 1;
            nameLabel.Text = "Название";
            nameLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nameTextBox
            // 
            nameTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nameTextBox.Location = new Point(103, 5);
            nameTextBox.Name = "nameTextBox";
            nameTextBox.Size = new Size(354, 20);
            nameTextBox.TabIndex = 0;
            // 
            // parentGroupLink
            // 
            parentGroupLink.Anchor = AnchorStyles.Left;
            parentGroupLink.AutoSize = true;
            parentGroupLink.Location = new Point(103, 38);
            parentGroupLink.Name = "parentGroupLink";
            parentGroupLink.Size = new Size(64, 13);
            parentGroupLink.TabIndex = 60;
            parentGroupLink.TabStop = true;
            parentGroupLink.Text = ParentNotSetText;
            // 
            // groupMenu
            // 
            groupMenu.Items.AddRange(new ToolStripItem[] { removeFromGroupMenuItem });
            groupMenu.Name = "cMenuStripGroupFilter";
            groupMenu.Size = new Size(197, 26);
            // 
            // removeFromGroupMenuItem
            // 
            removeFromGroupMenuItem.Name = "removeFromGroupMenuItem";
            removeFromGroupMenuItem.Size = new Size(196, 22);
            removeFromGroupMenuItem.Text = "Исключить из группы";
            // 
            // ObjectGroupEditForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(484, 321);
            Controls.Add(rootLayout);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ObjectGroupEditForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Новая группа";
            rootLayout.ResumeLayout(false);
            rootLayout.PerformLayout();
            groupMenu.ResumeLayout(false);
            ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TableLayoutPanel rootLayout;
        private System.Windows.Forms.TextBox descriptionTextBox;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label parentGroupLabel;
        private System.Windows.Forms.LinkLabel parentGroupLink;
        private System.Windows.Forms.ContextMenuStrip groupMenu;
        private System.Windows.Forms.ToolStripMenuItem removeFromGroupMenuItem;
    }
}
