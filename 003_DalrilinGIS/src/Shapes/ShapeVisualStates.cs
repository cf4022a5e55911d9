/*
 * Flags enum of shape editing modes; the base values are powers of two, so they can be combined
 * with bitwise OR.
 */
using System;

namespace Dalrilin.GIS.Shapes
{
    [Flags]
    public enum ShapeVisualStates
    {
        Inactive = 0,
        Selected = 1,
        Move = 2,
        RadiusChange = 4,
        NodeMotion = 8,
        CreatePolygon = 16,
        CreatePolyline = 32,
        /// <summary>
        /// The members from here on are aliases that share earlier values, so Creating and
        /// EditPoints both equal CreatePolygon (16).
        /// </summary>
        Common = Inactive,
        None = Inactive,
        Focused = Selected,
        Passive = Selected,
        Active = Move,
        SelectedScaling = RadiusChange,
        VertexMoving = NodeMotion,
        Creating = CreatePolygon,
        EditPoints = CreatePolygon
    }
}
