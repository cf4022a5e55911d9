/*
 * Reverse geocoding contract returning a Boolean, with the address passed by ref string.
 */
using System;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.GIS.Geocoding
{
    public interface IGeocodingProvider
    {
        Boolean ReverseGeocoding(IPoint position, ref String address);
    }
}
