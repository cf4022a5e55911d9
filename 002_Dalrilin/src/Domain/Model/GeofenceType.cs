namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Values are implicit (Polygon 0, Circle 1, Line 2), so inserting a member in the middle
    /// shifts the stored numbers.
    /// </summary>
    public enum GeofenceType
    {
        /// <summary>
        /// Полигональная зона
        /// </summary>
        Polygon,

        /// <summary>
        /// Круговая зона
        /// </summary>
        Circle,

        /// <summary>
        /// Линейная зона
        /// </summary>
        Line

    }
}
