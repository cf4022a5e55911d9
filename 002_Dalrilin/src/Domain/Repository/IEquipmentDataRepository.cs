/*
 * Fetches equipment data by its long id.
 */
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IEquipmentDataRepository
    {
        EquipmentData GetById(long id);
    }
}
