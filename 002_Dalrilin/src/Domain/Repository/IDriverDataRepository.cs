/*
 * Returns the driver id assigned to an equipment id, or null.
 */
namespace Dalrilin.Domain.Repository
{
    public interface IDriverDataRepository
    {
        long? GetAssignedDriverId(long equipmentId);
    }
}
