/*
 * Builds a fixed-size modal dialog entirely in code, with two labelled text boxes and OK/Cancel
 * buttons. Both text boxes share one TextChanged handler that decides whether OK is enabled. The
 * caller reads LayerName and LayerUrl after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrilin.GIS.OSM.Controls
{
	/// <summary>
	/// Asks for a user-defined tile source: its name and URL template. OK is enabled once both are
	/// filled in.
	/// </summary>
	public class FormLayer : Form
	{
		private readonly TextBox _textBoxName = new TextBox { Location = new Point(12, 28), Width = 400 };
		private readonly TextBox _textBoxUrl = new TextBox { Location = new Point(12, 76), Width = 400 };
		/// <summary>
		/// OK starts disabled because the handler below runs only when the text changes, not at
		/// construction.
		/// </summary>
		private readonly Button _buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, 112), Enabled = false };

		public FormLayer()
		{
			var buttonCancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(337, 112) };
			Text = "Новый слой";
			ClientSize = new Size(424, 147);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			// Enter and Esc map to these buttons, and each button's DialogResult closes the dialog
			// with that result, so no click handlers are needed.
			AcceptButton = _buttonOk;
			CancelButton = buttonCancel;
			Controls.AddRange(new Control[]
			{
				new Label { Text = "Название:", Location = new Point(12, 9), AutoSize = true }, _textBoxName,
				new Label { Text = "Адрес тайлов, например http://host/{z}/{x}/{y}.png:", Location = new Point(12, 57), AutoSize = true }, _textBoxUrl,
				_buttonOk, buttonCancel
			});
			// The handler uses the trimmed values, so text made only of spaces keeps OK disabled.
			EventHandler changed = (sender, e) => _buttonOk.Enabled = LayerName.Length > 0 && LayerUrl.Length > 0;
			_textBoxName.TextChanged += changed;
			_textBoxUrl.TextChanged += changed;
		}

		public string LayerName => _textBoxName.Text.Trim();

		public string LayerUrl => _textBoxUrl.Text.Trim();
	}
}
