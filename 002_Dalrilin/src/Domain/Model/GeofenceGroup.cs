/*
 * Geofence group node whose SubGroups list starts empty, not null.
 */
using System.Collections.Generic;

namespace Dalrilin.Domain.Model
{
    public class GeofenceGroup : ObjectGroup
    {
        public List<GeofenceGroup> SubGroups { get; set; } = new List<GeofenceGroup>();
    }
}
