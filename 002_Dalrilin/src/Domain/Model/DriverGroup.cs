/*
 * Driver group node whose SubGroups list starts empty, not null.
 */
using System.Collections.Generic;

namespace Dalrilin.Domain.Model
{
    public class DriverGroup : ObjectGroup
    {
        public List<DriverGroup> SubGroups { get; set; } = new List<DriverGroup>();
    }
}
