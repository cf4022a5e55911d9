/*
 * Shows a status label while sign-in runs, and closes itself after reporting any error.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dalrilin.UI.Load
{
    /// <summary>
    /// Signs in at once with the values given on the command line, then opens the main window or shows the error.
    /// </summary>
    public class FormLoad : Form
    {
        private readonly DalrilinApplicationContext _context;
        private Label labelStatus;

        public FormLoad(DalrilinApplicationContext context)
        {
            _context = context;
            InitializeComponent();
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Connect runs on a worker thread. Only when it returns null does ?? call
            // OpenMainForm, back on the UI thread, so an error from either step reaches the one
            // message box below.
            var error = await Task.Run(() => SignIn.Connect(_context)) ?? SignIn.OpenMainForm(_context, this);
            if (error == null)
                return;

            MessageBox.Show(this, error, @"Ошибка подключения", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Close();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Text = "Подключение к серверу...";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormLoad
            // 
            this.ClientSize = new System.Drawing.Size(320, 80);
            this.Controls.Add(this.labelStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLoad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dalrilin";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
