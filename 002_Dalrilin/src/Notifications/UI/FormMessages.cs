using System;
using System.Windows.Forms;
using Dalrilin.EventBus;

namespace Dalrilin.Notifications.UI
{
    /// <summary>
    /// Окно сообщений уведомлений: сообщения добавляются по мере поступления от NotificationService.
    /// </summary>
    public partial class FormMessages : Form
    {
        readonly IEventAggregator _eventAggregator;
        bool _newMessages;

        /// <summary>
        /// Raised when NewMessages changes; it may come from the thread that delivered the message.
        /// </summary>
        public event EventHandler NewMessagesChanged;

        /// <summary>
        /// Raised on a double-click on a message, to show its unit on the map.
        /// </summary>
        public event EventHandler<ShowEquipmentEventArgs> ShowEquipment;

        /// <summary>
        /// Проигрывать звук при поступлении сообщения
        /// </summary>
        public bool PlaySoundForEvents
        {
            get { return toolStripButtonSound.Checked; }
            set { toolStripButtonSound.Checked = value; }
        }

        /// <summary>
        /// Есть сообщения, поступившие после последней активации окна
        /// </summary>
        public bool NewMessages
        {
            get { return _newMessages; }
            private set
            {
                if (_newMessages == value)
                    return;

                _newMessages = value;
                NewMessagesChanged?.Invoke(this, EventArgs.Empty);
            }
        }


        public FormMessages(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            InitializeComponent();

            _eventAggregator.Subscribe<Message>(AddMessage);
        }


        private void AddMessage(Message message)
        {
            // Messages come from the network thread; once the window exists they are added on its
            // thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Message>(AddMessage), message);
                return;
            }

            var item = new ListViewItem(new[]
            {
                message.EventTime.ToString("dd.MM.yyyy HH:mm:ss"),
                message.Notification,
                message.Equipment?.ToString(),
                message.MessageText
            }) { Tag = message };
            listViewMessages.Items.Insert(0, item);

            if (PlaySoundForEvents)
                System.Media.SystemSounds.Asterisk.Play();

            if (ActiveForm != this)
                NewMessages = true;
        }

        private void FormMessages_Activated(object sender, EventArgs e)
        {
            NewMessages = false;
        }

        private void FormMessages_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The main window keeps this instance and shows it again, so closing only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void listViewMessages_DoubleClick(object sender, EventArgs e)
        {
            if (listViewMessages.SelectedItems.Count != 1)
                return;

            var message = (Message)listViewMessages.SelectedItems[0].Tag;
            ShowEquipment?.Invoke(this, new ShowEquipmentEventArgs(message.Equipment.Id));
        }
    }


    public class ShowEquipmentEventArgs : EventArgs
    {
        public long EquipmentId { get; }

        public ShowEquipmentEventArgs(long equipmentId)
        {
            EquipmentId = equipmentId;
        }
    }
}
