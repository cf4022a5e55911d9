// Stand-in for wyDay AutomaticUpdater (not served by any registry): an inert toolbar item that stores its settings, never checks for updates, uses no network and never raises CloseAppNow.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace wyDay.Controls
{
    public enum UpdateType { Automatic, CheckAndDownload, OnlyCheck, DoNothing }

    /// <summary>The updater's user-visible strings (stored only).</summary>
    public class Translation
    {
        public string AlreadyUpToDate { get; set; }
        public string CancelCheckingMenu { get; set; }
        public string CancelUpdatingMenu { get; set; }
        public string ChangesInVersion { get; set; }
        public string CheckForUpdatesMenu { get; set; }
        public string Checking { get; set; }
        public string CloseButton { get; set; }
        public string Downloading { get; set; }
        public string DownloadUpdateMenu { get; set; }
        public string ErrorTitle { get; set; }
        public string Extracting { get; set; }
        public string FailedToCheck { get; set; }
        public string FailedToDownload { get; set; }
        public string FailedToExtract { get; set; }
        public string HideMenu { get; set; }
        public string InstallOnNextStart { get; set; }
        public string InstallUpdateMenu { get; set; }
        public string PrematureExitMessage { get; set; }
        public string PrematureExitTitle { get; set; }
        public string StopChecking { get; set; }
        public string StopDownloading { get; set; }
        public string StopExtracting { get; set; }
        public string SuccessfullyUpdated { get; set; }
        public string TryAgainLater { get; set; }
        public string TryAgainNow { get; set; }
        public string UpdateAvailable { get; set; }
        public string UpdateFailed { get; set; }
        public string UpdateNowButton { get; set; }
        public string ViewChangesMenu { get; set; }
        public string ViewError { get; set; }
    }

    /// <summary>The updater control: an empty, transparent control.</summary>
    public class AutomaticUpdater : Control, ISupportInitialize
    {
        public AutomaticUpdater()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Form ContainerForm { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>Hosts an AutomaticUpdater on a ToolStrip; its settings are stored only.</summary>
    public class ToolStripAutomaticUpdater : ToolStripControlHost
    {
        public ToolStripAutomaticUpdater() : base(new AutomaticUpdater()) { }

        public AutomaticUpdater AutomaticUpdater => (AutomaticUpdater)Control;
        public int DaysBetweenChecks { get; set; }
        public string GUID { get; set; }
        public ToolStripMenuItem ToolStripItem { get; set; }
        public Translation Translation { get; } = new Translation();
        public UpdateType UpdateType { get; set; }
        public string wyUpdateCommandline { get; set; }

        /// <summary>Never raised: no update is ever installed.</summary>
        public event EventHandler CloseAppNow { add { } remove { } }
    }
}
