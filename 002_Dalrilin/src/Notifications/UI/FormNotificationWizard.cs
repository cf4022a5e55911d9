/*
 * Edits a notification in a paged wizard, either building a new one or changing the instance
 * passed to the second constructor. On load, a new notification starts with only the trigger page,
 * while an existing one gets all of its pages at once, filled in and with the trigger locked. For
 * a new notification, leaving the first page locks the trigger and creates the chosen target type.
 * That target supplies an optional options page and a message template, and the remaining pages
 * are appended after it. Finish either builds the Notification or writes the page values back into
 * it, then sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Extensions;
using Dalrilin.Notifications.Parameters;
using Dalrilin.Reports;
using Dalrilin.Sensors;
using Dalrilin.UI.Controls;


namespace Dalrilin.Notifications.UI
{
	public partial class FormNotificationWizard : Form
	{
		readonly IWizardPageAggregateService _aggregateService;


		readonly WizardPageTrigger _pageControlTrigger;
		readonly WizardPageEquipments _pageControlVehicles;
		readonly WizardPageText _pageControlText;

		/// <summary>
		/// Not readonly because it comes from the target type chosen at run time; it stays null
		/// when the target offers no options page and is still handed to SetOptions at finish.
		/// </summary>
		WizardPageControlBase _pageControlOptions;


		/// <summary>
		/// Stays null on the create path until finish builds it; on the edit path it is the
		/// caller's instance and is changed in place.
		/// </summary>
		public Notification Notification { get; private set; }


		public FormNotificationWizard(IWizardPageAggregateService aggregateService, IEnumerable<ChatInfo> chats, IEnumerable<MessageParameterBase> parameters)
		{
			_aggregateService = aggregateService;

			_pageControlTrigger = new WizardPageTrigger(_aggregateService);
			_pageControlVehicles = new WizardPageEquipments(_aggregateService);
			_pageControlText = new WizardPageText(_aggregateService, chats, parameters);

			InitializeComponent();
		}

		/// <summary>
		/// The chained constructor runs first, so the pages and components exist before
		/// Notification is set for Load to read.
		/// </summary>
		public FormNotificationWizard(IWizardPageAggregateService aggregateService, IEnumerable<ChatInfo> chats, IEnumerable<MessageParameterBase> parameters, Notification notification)
			: this(aggregateService, chats, parameters)
		{
			_aggregateService = aggregateService;
			Notification = notification;
		}


		private void FormNotificationWizard_Load(object sender, EventArgs e)
		{
			if (Notification == null)
			{
				Text = "Добавить уведомление";

				AddPage(_pageControlTrigger);
			}
			else
			{
				Text = "Редактировать уведомление";

				_pageControlTrigger.NotificationName = Notification.Name;
				_pageControlTrigger.Trigger = Notification.Target.GetType();
				// Locking here also keeps the Next handler from appending the remaining pages a
				// second time.
				_pageControlTrigger.EnableTriggerChange = false;
				AddPage(_pageControlTrigger);

				Notification.UnitIds.ToList().ForEach(id => _pageControlVehicles.EquipmentIDs.Add(id));
				AddPage(_pageControlVehicles);

				_pageControlOptions = Notification.Target.GetOptionsPageControl(_aggregateService);
				if (_pageControlOptions != null)
					AddPage(_pageControlOptions);

				_pageControlText.Chat = Notification.Chat;
				_pageControlText.MessageText = Notification.Text;
				AddPage(_pageControlText);
			}
		}

		private void notificationWizard_NextButtonClick(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Acts only once, when leaving page 0 while the trigger is unlocked; going Back and
			// Next again adds nothing.
			if (notificationWizard.SelectedPageIndex == 0 && _pageControlTrigger.EnableTriggerChange)
			{
				_pageControlTrigger.EnableTriggerChange = false;

				AddPage(_pageControlVehicles);

				// This instance only supplies the options page and template; finish creates a
				// fresh one from the same type.
				Targets.TargetBase target = (Targets.TargetBase)Activator.CreateInstance(_pageControlTrigger.Trigger);

				_pageControlOptions = target.GetOptionsPageControl(_aggregateService);
				if (_pageControlOptions != null)
					AddPage(_pageControlOptions);

				_pageControlText.MessageText = target.MessageTemplate;
				AddPage(_pageControlText);
			}
		}

		private void notificationWizard_FinishButtonClick(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Finish is always visible, so a click before the remaining pages exist is cancelled
			// and the wizard stays open.
			if (Notification == null && _pageControlTrigger.EnableTriggerChange)
			{
				e.Cancel = true;
				return;
			}

			if (Notification == null)
			{
				Notification = new Notification()
				{
					Name = _pageControlTrigger.NotificationName,
					UnitIds = _pageControlVehicles.EquipmentIDs.ToArray(),
					Text = _pageControlText.MessageText,
					Chat = _pageControlText.Chat,
					State = false,
				};

				Targets.TargetBase target = (Targets.TargetBase)Activator.CreateInstance(_pageControlTrigger.Trigger);
				target.SetOptions(_pageControlOptions);
				Notification.Target = target;
			}
			else
			{
				Notification.Name = _pageControlTrigger.NotificationName;
				Notification.UnitIds = _pageControlVehicles.EquipmentIDs.ToArray();
				Notification.Text = _pageControlText.MessageText;
				Notification.Chat = _pageControlText.Chat;
				Notification.Target.SetOptions(_pageControlOptions);
			}

			// Setting DialogResult closes the modal form; the caller then reads Notification.
			DialogResult = DialogResult.OK;
		}


		private void AddPage(WizardPageControlBase pageControl)
		{
			pageControl.Dock = DockStyle.Fill;
			WizardPageM wizardPage = new WizardPageM(pageControl);

			notificationWizard.SuspendLayout();
			notificationWizard.WizardPages.Add(wizardPage);
			notificationWizard.ResumeLayout();
		}
	}
}
