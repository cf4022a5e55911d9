/*
 * Motion state values stored as short, numbered from zero.
 */
namespace Dalrilin.GIS.Layers.Track.States
{
    public enum EMotionState : short
    {
        // Остановка
        Stop = 0,

        // Движение
        Start = 1,
    }
}
