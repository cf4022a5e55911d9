/*
 * Raises a one-time alert for each active, moving unit whose reported speed exceeds a configured
 * maximum, inside or outside the selected zones, and clears the alert when the unit stops
 * qualifying. Only live-data responses are handled, and units are filtered by
 * notification.UnitIds, by having a position and by being active. notification.Target.Messages is
 * then used as the set of open alerts, so ProcessNewMessage fires once per speeding episode rather
 * than on every update.
 */
using System.Linq;
using Dalrilin.Notifications.Targets;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;

namespace Dalrilin.Notifications.Handlers
{
    public class SpeedNotificationHandler : NotificationHandler<SpeedTarget>
    {
        public SpeedNotificationHandler(INotificationHandlerAggregateService aggregateService)
            : base(aggregateService) { }

        protected override void Process(Notification notification, SpeedTarget target, ResponseProto responseProto)
        {
            // Other response types leave existing alerts untouched.
            if (!(responseProto is LiveDataResponseProto)) return;

            var geofences = (target.Options.ZoneIds != null && target.Options.ZoneIds.Any())
                ? AggregateService.GeofenceRepository.GetAll().Where(geofence => target.Options.ZoneIds.Contains(geofence.Id)).ToList()
                : (new Geofence[] { }).ToList();

            foreach (var equipment in AggregateService.EquipmentRepository.GetAll()
                .Where(equipment => notification.UnitIds == null || notification.UnitIds.Contains(equipment.Id))
                .Where(equipment => equipment.Data?.Position != null)
                .Where(equipment => !equipment.Data.IsInactive()))
            {
                var isMoving = !equipment.Data.IsStationary();
                // The speed must be strictly above the limit. With MaxSpeed 80, a speed of 80 does
                // not alert and a speed of 81 does.
                var isSpeeding = equipment.Data.Speed > target.Options.MaxSpeed;
                // With no selected zones, every position counts. Otherwise InsideZones picks
                // "inside any selected zone" or "outside all of them".
                var isInSpeedZone = !geofences.Any()
                    || (target.Options.InsideZones && geofences.Any(geofence => geofence.Geometry.Contains(equipment.Data.Position)))
                    || (!target.Options.InsideZones && !geofences.Any(geofence => geofence.Geometry.Contains(equipment.Data.Position)));

                if (isMoving && isSpeeding && isInSpeedZone)
                {
                    // A unit that keeps speeding across updates already has a message, so no
                    // duplicate is sent.
                    if (notification.Target.Messages.All(m => m.Equipment.Id != equipment.Id))
                    {
                        var message = new Message
                        {
                            Notification = notification.Name,
                            EventTime = equipment.Data.PositionTime.Value,
                            Equipment = AggregateService.EquipmentRepository.GetById(equipment.Id),
                            Position = equipment.Data.Position,
                            Speed = equipment.Data.Speed,
                            Geofence = geofences.FirstOrDefault(geofence => geofence.Geometry.Contains(equipment.Data.Position))
                        };

                        ProcessNewMessage(notification, message);

                        notification.Target.Messages.Add(message);
                    }
                }
                else
                {
                    // Removing the message when the unit slows, stops or leaves the zone area lets
                    // the next violation alert again.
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
