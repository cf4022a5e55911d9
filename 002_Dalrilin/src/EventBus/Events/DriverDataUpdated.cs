/*
 * Empty class with no members, so an instance carries nothing beyond its type.
 */
using Dalrilin.Domain.Model;

namespace Dalrilin.EventBus.Events
{
    public class DriverDataUpdated
    {
    }
}
