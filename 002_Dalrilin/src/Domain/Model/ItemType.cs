/*
 * Item kinds held as unsigned integers, with zero meaning none.
 */
namespace Dalrilin.Domain.Model
{
    public enum ItemType : uint
    {
        None        = 0,
        Equipment   = 1,
        Driver      = 2,
        Trailer     = 3,
        Geofence    = 4,
        Sensor      = 5,
    }
}
