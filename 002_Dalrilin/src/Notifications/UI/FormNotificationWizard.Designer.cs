namespace Dalrilin.Notifications.UI
{
	partial class FormNotificationWizard
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.notificationWizard = new Stimulsoft.Controls.Win.DotNetBar.Wizard();
			this.SuspendLayout();
			// 
			// notificationWizard
			// 
			this.notificationWizard.BackButtonText = "< Назад";
			this.notificationWizard.BackColor = System.Drawing.SystemColors.Control;
			this.notificationWizard.CancelButtonText = "Отмена";
			this.notificationWizard.Cursor = System.Windows.Forms.Cursors.Default;
			this.notificationWizard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notificationWizard.FinishButtonAlwaysVisible = true;
			this.notificationWizard.FinishButtonTabIndex = 3;
			this.notificationWizard.FinishButtonText = "Сохранить";
			// 
			// 
			// 
			this.notificationWizard.FooterStyle.BackColor = System.Drawing.SystemColors.Control;
			this.notificationWizard.FooterStyle.BackColorGradientAngle = 90;
			this.notificationWizard.FooterStyle.BorderBottomWidth = 1;
			this.notificationWizard.FooterStyle.BorderColor = System.Drawing.SystemColors.Control;
			this.notificationWizard.FooterStyle.BorderLeftWidth = 1;
			this.notificationWizard.FooterStyle.BorderRightWidth = 1;
			this.notificationWizard.FooterStyle.BorderTop = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
			this.notificationWizard.FooterStyle.BorderTopColor = System.Drawing.SystemColors.Control;
			this.notificationWizard.FooterStyle.BorderTopWidth = 1;
			this.notificationWizard.FooterStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.notificationWizard.FooterStyle.TextAlignment = Stimulsoft.Controls.Win.DotNetBar.eStyleTextAlignment.Center;
			this.notificationWizard.FooterStyle.TextColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.PanelText;
			this.notificationWizard.ForeColor = System.Drawing.SystemColors.ControlText;
			this.notificationWizard.FormAcceptButton = Stimulsoft.Controls.Win.DotNetBar.eWizardFormAcceptButton.FinishAndNext;
			this.notificationWizard.HeaderCaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.notificationWizard.HeaderDescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.notificationWizard.HeaderDescriptionIndent = 16;
			this.notificationWizard.HeaderDescriptionVisible = false;
			this.notificationWizard.HeaderHeight = 35;
			this.notificationWizard.HeaderImageVisible = false;
			// 
			// 
			// 
			this.notificationWizard.HeaderStyle.BackColor = System.Drawing.SystemColors.ControlLight;
			this.notificationWizard.HeaderStyle.BackColorGradientAngle = 90;
			this.notificationWizard.HeaderStyle.BorderBottom = Stimulsoft.Controls.Win.DotNetBar.eStyleBorderType.Etched;
			this.notificationWizard.HeaderStyle.BorderBottomWidth = 1;
			this.notificationWizard.HeaderStyle.BorderColor = System.Drawing.SystemColors.Control;
			this.notificationWizard.HeaderStyle.BorderLeftWidth = 1;
			this.notificationWizard.HeaderStyle.BorderRightWidth = 1;
			this.notificationWizard.HeaderStyle.BorderTopWidth = 1;
			this.notificationWizard.HeaderStyle.CornerType = Stimulsoft.Controls.Win.DotNetBar.eCornerType.Square;
			this.notificationWizard.HeaderStyle.TextAlignment = Stimulsoft.Controls.Win.DotNetBar.eStyleTextAlignment.Center;
			this.notificationWizard.HeaderStyle.TextColorSchemePart = Stimulsoft.Controls.Win.DotNetBar.eColorSchemePart.PanelText;
			this.notificationWizard.HelpButtonText = "Справка";
			this.notificationWizard.HelpButtonVisible = false;
			this.notificationWizard.Location = new System.Drawing.Point(0, 0);
			this.notificationWizard.Name = "notificationWizard";
			this.notificationWizard.NextButtonText = "Далее >";
			this.notificationWizard.Size = new System.Drawing.Size(534, 412);
			this.notificationWizard.TabIndex = 0;
			this.notificationWizard.NextButtonClick += new System.ComponentModel.CancelEventHandler(this.notificationWizard_NextButtonClick);
			this.notificationWizard.FinishButtonClick += new System.ComponentModel.CancelEventHandler(this.notificationWizard_FinishButtonClick);
			// 
			// FormNotificationWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(534, 412);
			this.Controls.Add(this.notificationWizard);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(550, 450);
			this.Name = "FormNotificationWizard";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Добавить уведомление";
			this.Load += new System.EventHandler(this.FormNotificationWizard_Load);
			this.ResumeLayout(false);
		}

		private Stimulsoft.Controls.Win.DotNetBar.Wizard notificationWizard;
	}
}
