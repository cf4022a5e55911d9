/*
 * Shows the product name, version and company, all read from Application when the form is built.
 * OK is both the accept and the cancel button, so Enter and Escape each close the form.
 */
using System.Windows.Forms;

namespace Dalrilin.UI
{
    /// <summary>
    /// Справка › О программе: the product, its version and copyright.
    /// </summary>
    public class FormAbout : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Label labelCopyright;
        private Button buttonOk;

        public FormAbout()
        {
            InitializeComponent();
            labelProduct.Text = Application.ProductName;
            labelVersion.Text = $"Версия {Application.ProductVersion}";
            labelCopyright.Text = $"© {Application.CompanyName}";
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProduct
            // 
            this.labelProduct.AutoSize = true;
            this.labelProduct.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.labelProduct.Location = new System.Drawing.Point(12, 12);
            this.labelProduct.Name = "labelProduct";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(12, 44);
            this.labelVersion.Name = "labelVersion";
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new System.Drawing.Point(12, 66);
            this.labelCopyright.Name = "labelCopyright";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(197, 96);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Text = "OK";
            // 
            // FormAbout
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new System.Drawing.Size(284, 131);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "О программе";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
