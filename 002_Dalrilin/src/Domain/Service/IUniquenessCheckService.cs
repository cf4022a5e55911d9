/*
 * Checks whether a UID, phone or code is unique; phone and code checks also take an item type, and
 * each takes an optional item id.
 */
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Service
{
    public interface IUniquenessCheckService
    {
        bool IsUniqueUID(string uid, long? itemId = null);
        bool IsUniquePhone(string phone, ItemType itemType, long? itemId = null);
        bool IsUniqueCode(string code, ItemType itemType, long? itemId = null);
    }
}
