/*
 * Raises a one-time alert for each tracked unit that has been offline longer than a configured
 * limit while placed outside the selected zones, and clears it once that condition stops holding.
 * Only live-data responses are handled. notification.Target.Messages works as the set of open
 * alerts: this handler adds at most one message per unit, so ProcessNewMessage runs once per
 * outage rather than on every update.
 */
using System.Linq;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Notifications.Targets;

namespace Dalrilin.Notifications.Handlers
{
    public class ConnectionOutageNotificationHandler : NotificationHandler<ConnectionOutageTarget>
    {
        public ConnectionOutageNotificationHandler(INotificationHandlerAggregateService aggregateService)
            : base(aggregateService)
        { }

        protected override void Process(Notification notification, ConnectionOutageTarget target, ResponseProto responseProto)
        {
            if (!(responseProto is LiveDataResponseProto)) return;

            // With no ZoneIds the list is empty, which later makes every position pass the zone
            // check.
            var geofences = (target.Options.ZoneIds != null && target.Options.ZoneIds.Length != 0)
                ? AggregateService.GeofenceRepository.GetAll().Where(geofence => target.Options.ZoneIds.Contains(geofence.Id)).ToList()
                : (new Geofence[] { }).ToList();

            // Units are limited to notification.UnitIds when that list is set, and a null list
            // means all units. Units without a position are skipped because the zone test needs
            // one.
            foreach (var equipment in AggregateService.EquipmentRepository.GetAll()
                .Where(equipment => notification.UnitIds == null || notification.UnitIds.Contains(equipment.Id))
                .Where(equipment => equipment.Data?.Position != null))
            {
                var isOffline = equipment.Data.IsOffline();
                // The comparison is strict, so a duration exactly equal to MaxAllowedTime does not
                // yet count.
                var isOfflineTiming = equipment.Data.GetOfflineDuration() > target.Options.MaxAllowedTime;
                // True when no zones are selected or when the position lies inside none of them. A
                // unit that is offline inside a selected zone fails this test, and its alert is
                // cleared.
                var isOfflineInZone = !geofences.Any()
                                      || !geofences.Any(geofence => geofence.Geometry.Contains(equipment.Data.Position));

                if (isOffline && isOfflineTiming && isOfflineInZone)
                {
                    // A message is added only when this unit has none, which keeps one alert per
                    // outage.
                    if (notification.Target.Messages.All(message => message.Equipment.Id != equipment.Id))
                    {
                        var message = new Message
                        {
                            Notification = notification.Name,
                            EventTime = equipment.Data.AccessTime.Value,
                            Equipment = equipment,
                            Position = equipment.Data?.Position
                        };

                        ProcessNewMessage(notification, message);

                        notification.Target.Messages.Add(message);
                    }
                }
                else
                {
                    // Once the condition fails, the unit's message is dropped so that a later
                    // outage raises a fresh alert.
                    if (notification.Target.Messages.Any(message => message.Equipment.Id == equipment.Id))
                    {
                        var message = notification.Target.Messages.First(m => m.Equipment.Id == equipment.Id);
                        notification.Target.Messages.Remove(message);
                    }
                }
            }
        }
    }
}
