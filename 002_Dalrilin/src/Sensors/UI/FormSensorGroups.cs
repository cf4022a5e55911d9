/*
 * Shows the groups of one sensor kind from the repository's local set, sorted by name, and adds,
 * renames or deletes them through ObjectGroupEditForm and a confirmation box. Each change goes to
 * the repository first, then UpdateView rebuilds the whole list and selects the affected group.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.UI;
using Dalrilin.UI.Mappers;

namespace Dalrilin.Sensors.UI
{
	/// <summary>
	/// Список групп датчиков одного вида (аналоговых или цифровых): создание, изменение и удаление.
	/// Изменения вносятся в репозиторий и сохраняются вместе с датчиками владельцем репозитория.
	/// </summary>
	public class FormSensorGroups<TGroup> : Form
		where TGroup : SensorGroup, new()
	{
		private readonly ISensorGroupRepository _sensorGroupRepository;

		private System.ComponentModel.IContainer components;
		private ListBox listBoxGroups;
		private Button buttonAdd;
		private Button buttonEdit;
		private Button buttonDelete;
		private Button buttonClose;

		public FormSensorGroups(ISensorGroupRepository sensorGroupRepository)
		{
			_sensorGroupRepository = sensorGroupRepository ?? throw new ArgumentNullException(nameof(sensorGroupRepository));
			InitializeComponent();
		}

		private void FormSensorGroups_Load(object sender, EventArgs e)
		{
			UpdateView();
		}

		private void UpdateView(TGroup selected = null)
		{
			listBoxGroups.BeginUpdate();
			listBoxGroups.Items.Clear();
			// OfType limits the list to TGroup, so any groups of another type in the repository
			// are skipped.
			foreach (var group in _sensorGroupRepository.GetLocal().OfType<TGroup>().OrderBy(g => g.Name))
			{
				listBoxGroups.Items.Add(group);
			}
			// This is set after the list is filled; null leaves nothing selected.
			listBoxGroups.SelectedItem = selected;
			listBoxGroups.EndUpdate();
			// Called directly so Edit and Delete always match the final selection, whatever events
			// the rebuild raised.
			listBoxGroups_SelectedIndexChanged(listBoxGroups, EventArgs.Empty);
		}

		/// <summary>
		/// Names are compared in the Comparable form among the groups of the same kind; the edited
		/// group itself is skipped, so keeping its name passes.
		/// </summary>
		private bool IsGroupNameUnique(string name, TGroup edited)
		{
			var key = name.Comparable();
			// When adding, edited is null and matches no listed group, so every name is compared;
			// when editing group A, A itself is skipped, so saving it under its current name
			// passes.
			return _sensorGroupRepository.GetLocal().OfType<TGroup>().All(g => g == edited || g.Name.Comparable() != key);
		}

		private void listBoxGroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonEdit.Enabled = buttonDelete.Enabled = listBoxGroups.SelectedItem != null;
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			using (var form = new ObjectGroupEditForm())
			{
				form.IsGroupNameUnique = name => IsGroupNameUnique(name, null);
				if (form.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				var group = form.Result.ToNewSensorGroup<TGroup>();
				_sensorGroupRepository.Add(group);
				UpdateView(group);
			}
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			// Also reached by double-clicking the list; with no selection the pattern fails and
			// nothing happens.
			if (!(listBoxGroups.SelectedItem is TGroup group))
			{
				return;
			}
			using (var form = new ObjectGroupEditForm(group.ToValues()))
			{
				form.IsGroupNameUnique = name => IsGroupNameUnique(name, group);
				if (form.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// The values go onto the same instance before Edit, and UpdateView then re-sorts,
				// since the name may have changed.
				form.Result.ApplyTo(group);
				_sensorGroupRepository.Edit(group);
				UpdateView(group);
			}
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			if (!(listBoxGroups.SelectedItem is TGroup group))
			{
				return;
			}
			if (MessageBox.Show(this, $"Удалить группу \"{group.Name}\"?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			_sensorGroupRepository.Delete(group);
			// No group is selected afterwards, so Edit and Delete become disabled.
			UpdateView();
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
			this.listBoxGroups = new ListBox();
			this.buttonAdd = new Button();
			this.buttonEdit = new Button();
			this.buttonDelete = new Button();
			this.buttonClose = new Button();
			this.SuspendLayout();
			// 
			// listBoxGroups
			// 
			this.listBoxGroups.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBoxGroups.IntegralHeight = false;
			this.listBoxGroups.Location = new Point(12, 12);
			this.listBoxGroups.Name = "listBoxGroups";
			this.listBoxGroups.Size = new Size(279, 237);
			this.listBoxGroups.TabIndex = 0;
			this.listBoxGroups.SelectedIndexChanged += new EventHandler(this.listBoxGroups_SelectedIndexChanged);
			this.listBoxGroups.DoubleClick += new EventHandler(this.buttonEdit_Click);
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonAdd.Location = new Point(297, 12);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new Size(75, 23);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "Добавить";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonEdit.Enabled = false;
			this.buttonEdit.Location = new Point(297, 41);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new Size(75, 23);
			this.buttonEdit.TabIndex = 2;
			this.buttonEdit.Text = "Изменить";
			this.buttonEdit.UseVisualStyleBackColor = true;
			this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonDelete.Enabled = false;
			this.buttonDelete.Location = new Point(297, 70);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new Size(75, 23);
			this.buttonDelete.TabIndex = 3;
			this.buttonDelete.Text = "Удалить";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonClose.DialogResult = DialogResult.OK;
			this.buttonClose.Location = new Point(297, 226);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Закрыть";
			this.buttonClose.UseVisualStyleBackColor = true;
			// 
			// FormSensorGroups
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new Size(384, 261);
			this.Controls.Add(this.listBoxGroups);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonClose);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(300, 200);
			this.Name = "FormSensorGroups";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = typeof(TGroup) == typeof(DigitalSensorGroup) ? "Группы цифровых датчиков" : "Группы аналоговых датчиков";
			this.Load += new EventHandler(this.FormSensorGroups_Load);
			this.ResumeLayout(false);
		}
	}
}
