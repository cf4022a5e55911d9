/*
 * Raises a one-time alert for each active unit that has stood still longer than a configured
 * limit, either inside or outside the selected zones, and drops the alert once the unit no longer
 * qualifies. notification.Target.Messages serves as the set of open alerts. A message is added,
 * and ProcessNewMessage called, only when the unit has none, and it is removed when any condition
 * fails.
 */
using Dalrilin.Notifications.Targets;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using System.Linq;

namespace Dalrilin.Notifications.Handlers
{
    public class IdleNotificationHandler : NotificationHandler<IdleTarget>
    {
        public IdleNotificationHandler(INotificationHandlerAggregateService aggregateService)
            : base(aggregateService) { }

        protected override void Process(Notification notification, IdleTarget target, ResponseProto responseProto)
        {
            if (!(responseProto is LiveDataResponseProto)) return;

            var geofences = (target.Options.ZoneIds != null && target.Options.ZoneIds.Any())
                ? AggregateService.GeofenceRepository.GetAll().Where(geofence => target.Options.ZoneIds.Contains(geofence.Id)).ToList()
                : (new Geofence[] { }).ToList();

            foreach (var equipment in AggregateService.EquipmentRepository.GetAll()
                .Where(equipment => notification.UnitIds == null || notification.UnitIds.Contains(equipment.Id))
                .Where(equipment => equipment.Data?.Position != null)
                .Where(equipment => !equipment.Data.IsInactive()))
            {
                var isStationary = equipment.Data.IsStationary();
                // The comparison is strict, so a stop exactly as long as MaxAllowedTime does not
                // qualify.
                var isIdleTiming = equipment.Data.GetStopDuration() > target.Options.MaxAllowedTime;
                // With no zones, any position passes. Otherwise InsideZones chooses between
                // "inside at least one selected zone" and "outside all of them". For example, with
                // InsideZones false, a unit inside one selected zone fails and its alert is
                // cleared.
                var isIdleZone = !geofences.Any()
                    || (target.Options.InsideZones && geofences.Any(geofence => geofence.Geometry.Contains(equipment.Data.Position)))
                    || (!target.Options.InsideZones && !geofences.Any(geofence => geofence.Geometry.Contains(equipment.Data.Position)));

                if (isStationary && isIdleTiming && isIdleZone)
                {
                    if (notification.Target.Messages.All(m => m.Equipment.Id != equipment.Id))
                    {
                        // The equipment is reloaded by id from the repository rather than using
                        // the enumerated instance.
                        var message = new Message
                        {
                            Notification = notification.Name,
                            EventTime = equipment.Data.PositionTime.Value,
                            Equipment = AggregateService.EquipmentRepository.GetById(equipment.Id),
                            Position = equipment.Data.Position,
                            Geofence = geofences.FirstOrDefault(geofence => geofence.Geometry.Contains(equipment.Data.Position))
                        };

                        ProcessNewMessage(notification, message);

                        notification.Target.Messages.Add(message);
                    }
                }
                else
                {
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
