/*
 * Top-level permissions: a create flag plus account and equipment permission sets.
 */
namespace Dalrilin.Domain.Service
{
    public interface IACL
    {
        bool Create { get; }
        IAccountACL AccountACL { get; }
        IEquipmentACL EquipmentACL { get; }
    }
}
