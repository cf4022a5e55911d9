/*
 * Edits the connection settings kept in the application context and signs in with them. The
 * constructor copies the context's values into the controls. The OK handler checks the input and
 * writes every field back into the context and its ProxySettings. It then runs SignIn.Connect off
 * the UI thread and, on success, SignIn.OpenMainForm on it. Connect reads the credentials from the
 * context, so they must be stored before it runs. The proxy combo box's index is used as the
 * EProxyMode value in both directions, so its three items follow the enum's numbering.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalrilin.Options;

namespace Dalrilin.UI.Load
{
    /// <summary>
    /// The sign-in form: server, user and the proxy for the map services. On success the main window opens and the
    /// server, port and login are kept in the settings file.
    /// </summary>
    public class FormAuth : Form
    {
        private readonly DalrilinApplicationContext _context;

        private TableLayoutPanel tableLayoutPanel;
        private TextBox tbHost;
        private NumericUpDown nudPort;
        private TextBox tbLogin;
        private TextBox tbPassword;
        private ComboBox cbProxyMode;
        private TextBox tbProxyAddress;
        private NumericUpDown nudProxyPort;
        private CheckBox chbProxyAuthentication;
        private TextBox tbProxyUser;
        private TextBox tbProxyPassword;
        private Button buttonOk;
        private Button buttonCancel;

        public FormAuth(DalrilinApplicationContext context)
        {
            _context = context;
            InitializeComponent();

            tbHost.Text = context.ServerHost;
            nudPort.Value = context.ServerPort;
            tbLogin.Text = context.Login;
            var proxy = context.ProxySettings;
            // InitializeComponent has already attached the handler, so this assignment raises
            // SelectedIndexChanged and enables or disables the proxy fields for the stored mode.
            // Setting the check box below runs the same handler again.
            cbProxyMode.SelectedIndex = (int)proxy.Mode;
            tbProxyAddress.Text = proxy.Address;
            nudProxyPort.Value = proxy.Port;
            chbProxyAuthentication.Checked = proxy.UseAuthentication;
            tbProxyUser.Text = proxy.User;
            tbProxyPassword.Text = proxy.Password;
        }

        private async void buttonOk_Click(object sender, EventArgs e)
        {
            var host = tbHost.Text.Trim();
            var login = tbLogin.Text.Trim();
            // Host and login are trimmed but the password is taken as typed, so its spaces count;
            // only an empty password is refused.
            if (host.Length == 0 || login.Length == 0 || tbPassword.Text.Length == 0)
            {
                MessageBox.Show(this, "Укажите сервер, имя пользователя и пароль.", @"Вход", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Address and port are required only for a custom proxy; in the other modes these
            // fields are saved below whatever they hold.
            if (cbProxyMode.SelectedIndex == (int)ProxySettings.EProxyMode.CustomProxySettings && (tbProxyAddress.Text.Trim().Length == 0 || nudProxyPort.Value == 0))
            {
                MessageBox.Show(this, "Укажите адрес и порт прокси-сервера.", @"Вход", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var proxy = _context.ProxySettings;
            proxy.Mode = (ProxySettings.EProxyMode)cbProxyMode.SelectedIndex;
            proxy.Address = tbProxyAddress.Text.Trim();
            proxy.Port = (int)nudProxyPort.Value;
            proxy.UseAuthentication = chbProxyAuthentication.Checked;
            proxy.User = tbProxyUser.Text.Trim();
            proxy.Password = tbProxyPassword.Text;

            _context.ServerHost = host;
            _context.ServerPort = (int)nudPort.Value;
            _context.Login = login;
            _context.Password = tbPassword.Text;

            // Disabling the form blocks a second click and edits while Connect runs. The await
            // resumes on the UI thread, and every path after it re-enables the form.
            Enabled = false;
            var error = await Task.Run(() => SignIn.Connect(_context));
            if (error != null)
            {
                Enabled = true;
                MessageBox.Show(this, error, @"Ошибка подключения", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Only a successful Connect reaches these calls; the port is read back from the
            // context, where it was stored as an int.
            _context.SetHost(host);
            _context.SetPort(_context.ServerPort);
            _context.SetUserName(login);
            // Mono ignores Close() on a disabled form, so the form is enabled before the main window replaces it.
            Enabled = true;
            error = SignIn.OpenMainForm(_context, this);
            if (error != null)
            {
                MessageBox.Show(this, error, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cbProxyMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var custom = cbProxyMode.SelectedIndex == (int)ProxySettings.EProxyMode.CustomProxySettings;
            // Shared by the mode combo box and the authentication check box. Address, port and the
            // check box are editable only for a custom proxy, and user and password also need the
            // box checked. Disabled fields keep their text, which OK still saves.
            tbProxyAddress.Enabled = nudProxyPort.Enabled = chbProxyAuthentication.Enabled = custom;
            tbProxyUser.Enabled = tbProxyPassword.Enabled = custom && chbProxyAuthentication.Checked;
        }

        #region Windows Form Designer generated code

        private void AddRow(string label, Control control)
        {
            control.Dock = DockStyle.Fill;
            tableLayoutPanel.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            tableLayoutPanel.Controls.Add(control);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tbHost = new System.Windows.Forms.TextBox();
            this.nudPort = new System.Windows.Forms.NumericUpDown { Maximum = 65535 };
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox { UseSystemPasswordChar = true };
            this.cbProxyMode = new System.Windows.Forms.ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            this.tbProxyAddress = new System.Windows.Forms.TextBox();
            this.nudProxyPort = new System.Windows.Forms.NumericUpDown { Maximum = 65535 };
            this.chbProxyAuthentication = new System.Windows.Forms.CheckBox { Text = "Аутентификация на прокси-сервере" };
            this.tbProxyUser = new System.Windows.Forms.TextBox();
            this.tbProxyPassword = new System.Windows.Forms.TextBox { UseSystemPasswordChar = true };
            this.buttonOk = new System.Windows.Forms.Button { Text = "Войти" };
            this.buttonCancel = new System.Windows.Forms.Button { Text = "Отмена" };
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(8);
            AddRow("Сервер:", this.tbHost);
            AddRow("Порт:", this.nudPort);
            AddRow("Пользователь:", this.tbLogin);
            AddRow("Пароль:", this.tbPassword);
            this.cbProxyMode.Items.AddRange(new object[] { "Без прокси-сервера", "Настройки прокси-сервера компьютера", "Указанный прокси-сервер" });
            this.cbProxyMode.SelectedIndexChanged += new System.EventHandler(this.cbProxyMode_SelectedIndexChanged);
            AddRow("Прокси-сервер:", this.cbProxyMode);
            AddRow("Адрес:", this.tbProxyAddress);
            AddRow("Порт:", this.nudProxyPort);
            this.chbProxyAuthentication.CheckedChanged += new System.EventHandler(this.cbProxyMode_SelectedIndexChanged);
            AddRow("", this.chbProxyAuthentication);
            AddRow("Пользователь:", this.tbProxyUser);
            AddRow("Пароль:", this.tbProxyPassword);
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(this.buttonCancel);
            buttons.Controls.Add(this.buttonOk);
            this.tableLayoutPanel.Controls.Add(buttons);
            this.tableLayoutPanel.SetColumnSpan(buttons, 2);
            // 
            // FormAuth
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(420, 360);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAuth";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Вход в систему";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
