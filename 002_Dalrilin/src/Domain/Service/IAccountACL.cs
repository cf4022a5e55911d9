/*
 * Account-wide permission flags, a view and an edit flag each for geofences, drivers, trailers,
 * notifications and fuel cards.
 */
namespace Dalrilin.Domain.Service
{
    public interface IAccountACL
    {
        bool GeofencesView { get; }
        bool GeofencesEdit { get; }
        bool DriversView { get; }
        bool DriversEdit { get; }
        bool TrailersView { get; }
        bool TrailersEdit { get; }
        bool NotificationsView { get; }
        bool NotificationsEdit { get; }
        bool FuelCardsView { get; }
        bool FuelCardsEdit { get; }

    }
}
