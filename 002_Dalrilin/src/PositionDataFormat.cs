namespace Dalrilin
{
    /// <summary>
    /// How coordinates are shown; the values are the settings file's PositionDataFormat and the order of the main
    /// window's coordinate menu.
    /// </summary>
    public static class PositionDataFormat
    {
        public const int Degrees = 0;
        public const int DegreesHemisphere = 1;
        public const int DegreesMinutes = 2;
        public const int DegreesMinutesSeconds = 3;
    }
}
