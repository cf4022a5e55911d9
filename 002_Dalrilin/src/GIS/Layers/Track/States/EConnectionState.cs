/*
 * Connection state values stored as short, numbered from zero.
 */
namespace Dalrilin.GIS.Layers.Track.States
{
    public enum EConnectionState : short
    {
        // Сбой
        Fault = 0,
        
        // Восстановление
        Recovery = 1,
    }
}
