namespace Dalrilin.GIS.Layers.Track.States
{
    /// <summary>
    /// Power events: mains loss and restore (0, 1), and power switched off and on (2, 3).
    /// </summary>
    public enum EPowerSupplyState : short
    {
        // Пропадание питания сети 220В
        MainsSupplyFault = 0,

        // Восстановление питания сети 220В
        MainsSupplyRecovery = 1,
        
        // Отключение
        CutOff = 2,

        // Включение
        TurnOn = 3
}
}
