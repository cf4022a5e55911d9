/*
 * Fuel-volume sensor that also supplies analog values. It adds settable drain and fill-up
 * thresholds and rates, stay and theft-separation timeouts, flags for filling and theft detection,
 * an optional tank volume, and read-only metrics and precision.
 */
using System;

namespace Dalrilin.Sensors
{
    public interface IFuelVolumeSensor : IProviderOfAnalogValues, ISensor
    {
        double MinFuelDrainValue { get; set; }
        double MinFuelDrainRate { get; set; }
        double MinFuelUpValue { get; set; }
        double MinFuelUpRate { get; set; }
        TimeSpan MinimumStayTimeout { get; set; }
        bool DetectFuelFillingOnlyWhileStopped { get; set; }
        bool DetectFuelTheftInMotion { get; set; }
        TimeSpan SeparateTheftsTimeout { get; set; }
        double? TankVolume { get; }

        string Metrics { get; }
        int Precision { get; }
    }
}
