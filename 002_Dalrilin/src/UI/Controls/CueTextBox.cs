using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dalrilin.UI.Controls
{
    public class CueTextBox : TextBox
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

        /// <summary>
        /// EM_SETCUEBANNER shows gray hint text while the box is empty.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;

        private string _cueBanner;
        
        [Localizable(true)]
        public string CueBanner
        {
            get { return _cueBanner; }
            set
            {
                _cueBanner = value;
                UpdateCueBanner();
            }
        }

        public CueTextBox()
        {
            // The message needs a native window, so a value set before the handle exists is sent
            // again when it is created.
            HandleCreated += (o, args) => UpdateCueBanner();
        }

        private void UpdateCueBanner()
        {
            // An empty or null value is never sent, so an earlier hint stays on screen.
            // EM_SETCUEBANNER is a message of the Windows edit control: elsewhere (Mono on Linux)
            // user32 has no SendMessage and the box goes without a hint.
            if (string.IsNullOrEmpty(CueBanner) || Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;

            // Reading Handle forces the handle to be created if it does not exist yet.
            SendMessage(Handle, EM_SETCUEBANNER, 0, _cueBanner);
        }
    }
}
