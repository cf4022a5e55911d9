/*
 * Exposes a read-only profiles path and a settable calibration delimiter.
 */
namespace Dalrilin.Domain.Repository
{
    public interface ISettingsRepository
    {
        string ProfilesPath { get; }
        string CalibrationDelimiter { get; set; }
    }
}
