/*
 * Raises an alert for each selected unit whose navigation signal has been lost for longer than an
 * allowed time, outside the configured zones. The handler works only on live-data responses. It
 * filters units from the equipment repository and compares each unit with the messages already
 * held on the notification's target. That list serves as state between calls: one message per unit
 * is created and sent when the condition starts, and it is removed once the condition ends, so a
 * later outage alerts again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Notifications.Targets;

namespace Dalrilin.Notifications.Handlers
{
    public class NavigationOutageNotificationHandler : NotificationHandler<NavigationOutageTarget>
    {
        public NavigationOutageNotificationHandler(INotificationHandlerAggregateService aggregateService) : base(aggregateService) {}

        protected override void Process(Notification notification, NavigationOutageTarget target, ResponseProto responseProto)
        {
            // Other response types leave the state untouched.
            if (!(responseProto is LiveDataResponseProto))
            {
                return;
            }
            var geofences = new List<Geofence>();
            // A null or empty zone list leaves geofences empty, and then no unit counts as being
            // inside a zone.
            if (target.Options.ZoneIds != null && target.Options.ZoneIds.Length > 0)
            {
                geofences = AggregateService.GeofenceRepository.GetAll().Where(
                    geofence => target.Options.ZoneIds.Contains(geofence.Id)).ToList();
            }
            // A null UnitIds selects every unit. Units without a position, and units that are
            // offline, are skipped entirely, so their existing messages are kept.
            foreach (var equipment in AggregateService.EquipmentRepository.GetAll().Where(equipment => notification.UnitIds == null || notification.UnitIds.Contains(equipment.Id)).Where(equipment => equipment.Data?.Position != null).Where(equipment => !equipment.Data.IsOffline()))
            {
                var isSignalLost = equipment.Data.IsSignalLost();
                // The comparison is strict, so a duration equal to MaxAllowedTime does not trigger
                // an alert.
                var signalLostMoreThanMax = equipment.Data.GetSignalLostDuration() > target.Options.MaxAllowedTime;
                var isNotInSpecialZone = !geofences.Any() || !geofences.Any(geofence => geofence.Geometry.Contains(equipment.Data.Position));
                if (isSignalLost && signalLostMoreThanMax && isNotInSpecialZone)
                {
                    // An existing message for this unit means it has already been reported, so
                    // nothing is sent again.
                    if (!notification.Target.Messages.Any(m => m.Equipment.Id == equipment.Id))
                    {
                        var message = new Message
                        {
                            Notification = notification.Name,
                            EventTime = equipment.Data.LastPositionTime.Value,
                            Equipment = AggregateService.EquipmentRepository.GetById(equipment.Id),
                            Position = equipment.Data.Position
                        };
                        // The message text is built and sent before the message is recorded in the
                        // list.
                        ProcessNewMessage(notification, message);
                        notification.Target.Messages.Add(message);
                    }
                }
                else
                {
                    // When the condition is not met, the stored message is dropped. This resets
                    // the unit so that its next outage produces a new alert.
                    if (notification.Target.Messages.Any(m => m.Equipment.Id == equipment.Id))
                    {
                        var message = notification.Target.Messages.First(m => m.Equipment.Id == equipment.Id);
                        notification.Target.Messages.Remove(message);
                    }
                }
            }
        }
    }
}
