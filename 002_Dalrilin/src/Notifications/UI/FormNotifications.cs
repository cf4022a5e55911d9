/*
 * Shows the service's notifications in a grid and lets the user add, edit, delete and toggle them,
 * calling Save on the service after each change. Each row wraps a Notification in
 * NotificationDataRow, which re-raises the notification's PropertyChanged so in-place edits can
 * reach the grid. Add and edit open FormNotificationWizard with the chats already used by existing
 * notifications plus the service's message parameters. Add and delete rebuild the data source from
 * the service, while toggle and edit change bound objects directly. When the service throws, add,
 * delete and toggle undo their in-memory change and show an error box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Extensions;
using Dalrilin.Reports;
using Dalrilin.Sensors;
using Dalrilin.UI;


namespace Dalrilin.Notifications.UI
{
	public partial class FormNotifications : Form
	{
		readonly INotificationService _notificationService;
		readonly IWizardPageAggregateService _wizardPageAggregateService;


		public FormNotifications(INotificationService notificationService, IWizardPageAggregateService wizardPageAggregateService)
		{
			_notificationService = notificationService;
			_wizardPageAggregateService = wizardPageAggregateService;

			InitializeComponent();

			toolStrip.Renderer = new ToolstripRenderer();
			// Only the three designer columns are shown, bound by DataPropertyName to the row's
			// Name, Type and State.
			dataGridViewNotifications.AutoGenerateColumns = false;
		}


		private void FormNotifications_Load(object sender, EventArgs e)
		{
			dataGridViewNotifications.DataSource = _notificationService.GetNotifications().Select(n => new NotificationDataRow(n)).ToSortableBindingList();
		}

		private void toolStripButtonAdd_Click(object sender, EventArgs e)
		{
			// Notifications without a chat are dropped and grouping on Chat keeps one entry per
			// chat. For example, three notifications sharing one chat plus one with none give a
			// single-element list.
			List<ChatInfo> chats = _notificationService.GetNotifications().Where(n => n.Chat != null).GroupBy(n => n.Chat).Select(g => g.Key).ToList();
			Parameters.MessageParameterBase[] parameters = _notificationService.GetMessageParameters();

			using (FormNotificationWizard form = new FormNotificationWizard(_wizardPageAggregateService, chats, parameters))
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					Notification n = form.Notification;
					try
					{
						_notificationService.AddNotification(n);
						_notificationService.Save();

						// Rebinding makes the newly added notification appear as a row.
						dataGridViewNotifications.DataSource = _notificationService.GetNotifications().Select(item => new NotificationDataRow(item)).ToSortableBindingList();
					}
					catch (Exception)
					{
						// After a failed add, the notification is taken out of the service again.
						_notificationService.DelNotification(n);
						string message = "Произошла ошибка при попытке создания уведомления " + n.Name + ".";
						MessageBox.Show(this, message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		private void toolStripButtonDel_Click(object sender, EventArgs e)
		{
			// Acts only with exactly one row selected, the same case in which SelectionChanged
			// enables this button.
			if (dataGridViewNotifications.SelectedRows.Count != 1)
				return;

			Notification n = ((NotificationDataRow)dataGridViewNotifications.SelectedRows[0].DataBoundItem).Notification;
			string message = "Вы действительно хотите удалить уведомление " + n.Name + "?";
			// Button2 makes No the default answer.
			if (MessageBox.Show(this, message, "Удалить уведомление", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				try
				{
					_notificationService.DelNotification(n);
					_notificationService.Save();
				}
				catch (Exception)
				{
					message = "Произошла ошибка при попытке удаления уведомления.";
					MessageBox.Show(this, message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Re-adding keeps the service's list as it was; the grid is rebuilt afterwards
					// whether or not deletion failed.
					_notificationService.AddNotification(n);
				}

				dataGridViewNotifications.DataSource = _notificationService.GetNotifications().Select(item => new NotificationDataRow(item)).ToSortableBindingList();
			}
		}

		private void toolStripButtonOnOff_Click(object sender, EventArgs e)
		{
			if (dataGridViewNotifications.SelectedRows.Count != 1)
				return;

			Notification n = ((NotificationDataRow)dataGridViewNotifications.SelectedRows[0].DataBoundItem).Notification;
			try
			{
				// The flip happens before Save, so the catch sees the attempted state. An off
				// notification becomes true, Save fails, the message says "включить", and State is
				// flipped back to false.
				n.State = !n.State;
				_notificationService.Save();
			}
			catch (Exception)
			{
				string message = "Произошла ошибка при попытке " + (n.State ? "включить" : "отключить") + " уведомление " + n.Name + ".";
				MessageBox.Show(this, message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				n.State = !n.State;
			}

			// Selection has not changed, so the handler is called directly to refresh the button
			// caption.
			dataGridViewNotifications_SelectionChanged(dataGridViewNotifications, EventArgs.Empty);
		}

		private void dataGridViewNotifications_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Ignores other mouse buttons and the header row, whose index is -1.
			if (e.Button != MouseButtons.Left || e.RowIndex == -1)
				return;

			List<ChatInfo> chats = _notificationService.GetNotifications().Where(n => n.Chat != null).GroupBy(n => n.Chat).Select(g => g.Key).ToList();
			Parameters.MessageParameterBase[] parameters = _notificationService.GetMessageParameters();

			Notification notification = ((NotificationDataRow)dataGridViewNotifications.SelectedRows[0].DataBoundItem).Notification;

			using (FormNotificationWizard form = new FormNotificationWizard(_wizardPageAggregateService, chats, parameters, notification))
			{
				// The wizard changed the notification in place, so only Save is needed and the
				// grid is not rebound.
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
						_notificationService.Save();
					}
					catch (Exception)
					{
						string message = "Произошла ошибка при попытке изменения ууведомления " + notification.Name + ".";
						MessageBox.Show(this, message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		private void dataGridViewNotifications_SelectionChanged(object sender, EventArgs e)
		{
			// Zero rows disables both buttons, one row sets the caption from that notification's
			// state, and several rows disable both buttons.
			switch (dataGridViewNotifications.SelectedRows.Count)
			{
				case 0:
					toolStripButtonOnOff.Text = "Включить";
					toolStripButtonOnOff.Enabled = toolStripButtonDel.Enabled = false;
					break;
				case 1:
					NotificationDataRow n = (NotificationDataRow)dataGridViewNotifications.SelectedRows[0].DataBoundItem;
					toolStripButtonOnOff.Text = n.Notification.State ? "Отключить" : "Включить";
					toolStripButtonOnOff.Enabled = toolStripButtonDel.Enabled = true;
					break;
				default:
					toolStripButtonOnOff.Text = "Отключить";
					toolStripButtonOnOff.Enabled = toolStripButtonDel.Enabled = false;
					break;
			}
		}

		private void FormNotifications_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview, set in the designer, lets the form see Escape before the grid does.
			if (e.KeyCode == Keys.Escape)
				DialogResult = DialogResult.Cancel;
		}
	}


	/// <summary>
	/// Row object for the grid that exposes display strings computed from the wrapped notification
	/// each time they are read.
	/// </summary>
	class NotificationDataRow : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}


		public Notification Notification { get; private set; }
		public string Name { get { return Notification.Name; } }
		public string Type { get { return Notification.Target.Name; } }
		public string State { get { return Notification.State ? "Включено" : "Отключено"; } }


		public NotificationDataRow(Notification notification)
		{
			Notification = notification;
			// The notification holds this handler, so every notification event passes through the
			// row.
			Notification.PropertyChanged += new PropertyChangedEventHandler(_notification_PropertyChanged);
		}
		void _notification_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Re-raises the same property name, so the grid refreshes only row properties whose
			// names match those the notification reports.
			NotifyPropertyChanged(e.PropertyName);
		}
	}
}
