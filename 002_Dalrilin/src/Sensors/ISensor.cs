/*
 * Common identity for every sensor: a sensor id, an object id and a name.
 */
namespace Dalrilin.Sensors
{
    public interface ISensor
    {
        #region Properties

        int SensorId { get; set; }
        int ObjectId { get; set; }
        string Name { get; set; }

        #endregion
    }
}
