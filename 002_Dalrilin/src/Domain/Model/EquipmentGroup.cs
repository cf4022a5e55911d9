/*
 * Equipment group node whose SubGroups list starts empty, not null.
 */
using System.Collections.Generic;

namespace Dalrilin.Domain.Model
{
    public class EquipmentGroup : ObjectGroup
    {
        public List<EquipmentGroup> SubGroups { get; set; } = new List<EquipmentGroup>();
    }
}
