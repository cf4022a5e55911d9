/*
 * Turns geometries into address strings, one at a time or as an array, with a separate default
 * variant.
 */
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace Dalrilin.Domain.Service
{
    public interface IGeocoder
    {
        string DefaultReverseGeocoding(IGeometry position);
        string ReverseGeocoding(IGeometry position);
        string[] ReverseGeocoding(IGeometry[] positions);
    }
}
