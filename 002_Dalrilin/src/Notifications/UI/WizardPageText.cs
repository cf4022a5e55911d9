/*
 * A wizard page where the user picks a message recipient chat and writes the message text. The
 * chat combo accepts a known chat, found by its title or id, or a typed numeric id, and the text
 * turns red when it resolves to neither. Double-clicking a parameter in the list inserts its name
 * into the message. Each edit of the chat or the message re-evaluates the Finish button. Finish is
 * enabled only for non-blank text with an empty or resolvable chat; Next stays disabled, so this
 * is the last page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Notifications.Parameters;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;

namespace Dalrilin.Notifications.UI
{
    public partial class WizardPageText : WizardPageControlBase
    {
        /// <summary>
        /// The known chats, copied from the constructor argument and kept alongside the combo
        /// items; the Chat setter appends any new chat to both, so lookups in the getter also find
        /// chats set in code.
        /// </summary>
        private readonly List<ChatInfo> _chats;

        /// <summary>
        /// Чат Telegram: выбранный из списка или введенный идентификатор; null - не отправлять
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ChatInfo Chat
        {
            get
            {
                // Trimming lets " 123 " match the same chat as "123".
                var text = comboBoxChat.Text.Trim();
                if (text.Length == 0)
                    return null;

                // A known chat is found by its title or its id; any other text must be a chat id.
                var chat = _chats.FirstOrDefault(c => c.Title == text || c.Id.ToString() == text);
                if (chat != null)
                    return chat;

                // The text "-100123" becomes a new chat with id -100123 and that text as its
                // title. The new chat is not added to _chats. Text such as "abc" gives null, which
                // IsCorrectChat reports as wrong because the text is not empty.
                return long.TryParse(text, out var id) ? new ChatInfo { Id = id, Title = text } : null;
            }
            set
            {
                // A chat that _chats already contains, by ChatInfo's Equals, is not added to the
                // combo again.
                if (value != null && !_chats.Contains(value))
                {
                    _chats.Add(value);
                    comboBoxChat.Items.Add(value);
                }

                // Null clears the text. Changing the text raises TextChanged, which recolours the
                // combo and updates Finish.
                comboBoxChat.Text = value?.Title ?? string.Empty;
            }
        }

        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string MessageText
        {
            get { return textBoxMessage.Text; }
            set { textBoxMessage.Text = value; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="aggregateService">Комплексный поставщик сервисов</param>
        /// <param name="chats">Известные чаты</param>
        /// <param name="parameters">Параметры сообщения</param>
        public WizardPageText(IWizardPageAggregateService aggregateService, IEnumerable<ChatInfo> chats, IEnumerable<MessageParameterBase> parameters)
            : base(aggregateService)
        {
            InitializeComponent();

            _chats = chats.ToList();
            // Items show their Title, and typing a title matches the getter's Title lookup.
            comboBoxChat.DisplayMember = nameof(ChatInfo.Title);
            _chats.ForEach(c => comboBoxChat.Items.Add(c));

            foreach (var parameter in parameters)
            {
                // The first column, the parameter name, becomes the item's Text, which is what the
                // double-click inserts.
                listViewParameters.Items.Add(new ListViewItem(new[] { parameter.Name, parameter.Description }));
            }

            NextButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            HelpButtonEnabled = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
            HelpButtonVisible = Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;

            // On a new page the message is empty, so Finish starts disabled until text is typed or
            // set.
            UpdateFinishButtonState();
        }

        private void listViewParameters_DoubleClick(object sender, EventArgs e)
        {
            // With no selection, or with more than one item selected, nothing is inserted.
            if (listViewParameters.SelectedItems.Count != 1)
                return;

            // The parameter goes in at the caret, replacing any selected text.
            textBoxMessage.SelectedText = listViewParameters.SelectedItems[0].Text;
            // Focus returns to the message, so typing continues at the caret just after the
            // inserted name.
            textBoxMessage.Focus();
        }

        private void textBoxMessage_TextChanged(object sender, EventArgs e)
        {
            UpdateFinishButtonState();
        }

        private void comboBoxChat_TextChanged(object sender, EventArgs e)
        {
            // Only an unresolvable chat shows red; an empty chat stays black.
            comboBoxChat.ForeColor = IsCorrectChat() ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            UpdateFinishButtonState();
        }

        private bool IsCorrectChat()
        {
            // An empty chat is valid and means no chat. Otherwise the Chat getter must resolve the
            // text, by title, by id or as a parsed number.
            return comboBoxChat.Text.Trim().Length == 0 || Chat != null;
        }

        private void UpdateFinishButtonState()
        {
            // Both conditions must hold. A whitespace-only message keeps Finish off even with a
            // valid chat.
            FinishButtonEnabled = !string.IsNullOrWhiteSpace(textBoxMessage.Text) && IsCorrectChat()
                ? Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.True
                : Stimulsoft.Controls.Win.DotNetBar.eWizardButtonState.False;
        }
    }
}
