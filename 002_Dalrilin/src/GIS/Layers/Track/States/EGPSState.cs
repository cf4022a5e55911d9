namespace Dalrilin.GIS.Layers.Track.States
{
    /// <summary>
    /// GPS receiver and antenna events; each fault code is followed by its recovery code one higher
    /// (0 and 1, 2 and 3, 4 and 5).
    /// </summary>
    public enum EGPSState : short
    {
        // Неисправность GPS приемника
        Fault = 0,

        // Восстановление состояния GPS приемника
        Recovery = 1,

        // Короткое замыкание выносной антенны GPS
        ShortCircuit = 2,

        // Восстановление состояния выносной антенны GPS при короткое замыкании
        RecoveryShortCircuit = 3,

        // Обрыв выносной антенны GPS
        OpenCircuit = 4,

        // Восстановление состояния выносной антенны GPS при обрыве
        RecoveryOpenCircuit = 5,
    }
}
