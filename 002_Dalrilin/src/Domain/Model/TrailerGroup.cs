/*
 * Trailer group node whose SubGroups list starts empty, not null.
 */
using System.Collections.Generic;

namespace Dalrilin.Domain.Model
{
    public class TrailerGroup : ObjectGroup
    {
        public List<TrailerGroup> SubGroups { get; set; } = new List<TrailerGroup>();
    }
}
