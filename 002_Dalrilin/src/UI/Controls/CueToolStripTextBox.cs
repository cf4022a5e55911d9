using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dalrilin.UI.Controls
{
    [ToolboxBitmap(typeof(ToolStripTextBox))]
    public class CueToolStripTextBox : ToolStripTextBox
    {
        private const int EM_SETCUEBANNER = 0x1501;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

        private string _cueBanner;

        [Localizable(true)]
        public string CueBanner
        {
            get => _cueBanner;
            set
            {
                _cueBanner = value;
                UpdateCueBanner();
            }
        }

        public CueToolStripTextBox()
        {
            // The handle may not exist yet when the banner is set, so the banner is applied again
            // whenever a handle is created.
            if (TextBox != null)
                TextBox.HandleCreated += (o, args) => UpdateCueBanner();
        }

        private void UpdateCueBanner()
        {
            // A null or empty banner is never sent, so a hint set earlier stays on the control.
            // EM_SETCUEBANNER is a message of the Windows edit control: elsewhere (Mono on Linux)
            // user32 has no SendMessage and the box goes without a hint.
            if (string.IsNullOrEmpty(CueBanner) || TextBox == null || Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;

            // Zero in wParam makes the hint disappear once the box has focus.
            SendMessage(TextBox.Handle, EM_SETCUEBANNER, 0, _cueBanner);

        }
    }
}
