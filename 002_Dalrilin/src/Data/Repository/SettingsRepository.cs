/*
 * Exposes two application settings: a profiles folder beside the executable, and the calibration
 * delimiter, which is read and written through the application context singleton.
 */
using System.IO;
using System.Windows.Forms;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    /// <summary>
    /// Application settings kept in the settings file.
    /// </summary>
    public class SettingsRepository : ISettingsRepository
    {
        /// <summary>
        /// The path is built from the executable's folder on each call. The folder is neither
        /// created nor checked here.
        /// </summary>
        public string ProfilesPath => Path.Combine(Application.StartupPath, "Profiles");

        public string CalibrationDelimiter
        {
            get => DalrilinApplicationContext.Instance.Delimiter;
            set => DalrilinApplicationContext.Instance.Delimiter = value;
        }
    }
}
