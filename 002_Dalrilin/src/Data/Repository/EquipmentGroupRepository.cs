/*
 * Points GroupRepositoryBase's group logic at the EquipmentGroup table of the given equipment
 * DataSet and adds no behaviour of its own.
 */
using Dalrilin.Data.Database;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;

namespace Dalrilin.Data.Repository
{
    public class EquipmentGroupRepository : GroupRepositoryBase<EquipmentGroup, EquipmentDataSet.EquipmentGroupRow>, IEquipmentGroupRepository
    {
        public EquipmentGroupRepository(EquipmentDataSet dataSet) : base(dataSet.EquipmentGroup)
        {
        }
    }
}
