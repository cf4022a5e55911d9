/*
 * Reads and writes user properties as one UserProperties object.
 */
using Dalrilin.Domain.Model;

namespace Dalrilin.Domain.Repository
{
    public interface IUserSettingsRepository
    {
        UserProperties Get();
        void Set(UserProperties settings);
    }
}
