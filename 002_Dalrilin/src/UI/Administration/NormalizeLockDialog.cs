/*
 * Asks how to bring a mixed selection of cards to a single lock state. The constructor fills the
 * message with the two counts. Each button closes the form with its own DialogResult (Yes, No or
 * Cancel), and the caller reads that result after ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalrilin.Extensions;

namespace Dalrilin.UI.Administration
{
    /// <summary>
    /// Выбор одного состояния для карт, часть которых заблокирована, а часть активна.
    /// Yes — заблокировать все, No — разблокировать все, Cancel — ничего не менять.
    /// </summary>
    public class NormalizeLockDialog : Form
    {
        public NormalizeLockDialog(int active, int blocked)
        {
            InitializeComponent();
            // Each count is passed to GrammaticalNumber with three word forms, so the adjective
            // after the number can agree with it; zero counts are shown as given.
            messageLabel.Text = $"Среди выбранных карт {active} {active.GrammaticalNumber("активная", "активные", "активных")} " +
                                $"и {blocked} {blocked.GrammaticalNumber("заблокированная", "заблокированные", "заблокированных")}.{Environment.NewLine}" +
                                "К какому состоянию привести все карты?";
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
        /// Escape maps to cancelButton through CancelButton. There is no AcceptButton, so Enter
        /// acts only on whichever button has focus.
        /// </summary>
        private void InitializeComponent()
        {
            messageLabel = new Label();
            blockButton = new Button();
            unblockButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            // 
            // messageLabel
            // 
            messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            messageLabel.Location = new Point(12, 12);
            messageLabel.Name = "messageLabel";
            messageLabel.Size = new Size(400, 56);
            messageLabel.TabIndex = 0;
            // 
            // blockButton
            // 
            blockButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            blockButton.DialogResult = DialogResult.Yes;
            blockButton.Location = new Point(94, 76);
            blockButton.Name = "blockButton";
            blockButton.Size = new Size(120, 23);
            blockButton.TabIndex = 1;
            blockButton.Text = "Заблокировать все";
            blockButton.UseVisualStyleBackColor = true;
            // 
            // unblockButton
            // 
            unblockButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            unblockButton.DialogResult = DialogResult.No;
            unblockButton.Location = new Point(220, 76);
            unblockButton.Name = "unblockButton";
            unblockButton.Size = new Size(120, 23);
            unblockButton.TabIndex = 2;
            unblockButton.Text = "Разблокировать все";
            unblockButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(346, 76);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Отмена";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // NormalizeLockDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(433, 111);
            Controls.Add(messageLabel);
            Controls.Add(blockButton);
            Controls.Add(unblockButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NormalizeLockDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Блокировка карт";
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button blockButton;
        private System.Windows.Forms.Button unblockButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
