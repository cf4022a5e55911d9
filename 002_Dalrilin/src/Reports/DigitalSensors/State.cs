/*
 * Gives this report its own State type, adding nothing to SensorOperation.
 */
namespace Dalrilin.Reports.DigitalSensors
{
    public class State : SensorOperation
    {
    }
}
