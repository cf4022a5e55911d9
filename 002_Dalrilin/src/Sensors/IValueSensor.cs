/*
 * A sensor that exposes one read-only reading as a nullable double.
 */
namespace Dalrilin.Sensors
{
    public interface IValueSensor
    {
        double? Value { get; }
    }
}
