/*
 * Equipment permissions extending the base set with view and edit pairs for connectivity settings,
 * sensors and service intervals, plus flags for counters, events, commands and messages.
 */
namespace Dalrilin.Domain.Service
{
    public interface IEquipmentACL : IBaseACL
    {
        bool ConnectivitySettingsView { get; }
        bool ConnectivitySettingsEdit { get; }
        bool SensorsView { get; }
        bool SensorsEdit { get; }
        bool CountersEdit { get; }
        bool EventsRegister { get; }
        bool CommandsExecute { get; }
        bool CommandsEdit { get; }
        bool ServiceIntervalsView { get; }
        bool ServiceIntervalsEdit { get; }
        bool MessagesImport { get; }
        bool MessagesDelete { get; }
    }
}
