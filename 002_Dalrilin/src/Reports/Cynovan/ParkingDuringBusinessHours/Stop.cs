/*
 * Is a parking stop with a location and an address filled later by reverse geocoding.
 */
using System.ComponentModel;
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace Dalrilin.Reports.Cynovan.ParkingDuringBusinessHours
{
    public class Stop : StopBase
    {
        /// <summary>
        /// Hidden from property grids.
        /// </summary>
        [Browsable(false)]
        public IGeometry Geometry { get; set; }

        public string Address { get; set; }
    }
}
