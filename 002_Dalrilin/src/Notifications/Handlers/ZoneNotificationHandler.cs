/*
 * Detects units entering or leaving selected zones. On each live-data response it compares the
 * current set of unit-zone pairs with the set stored in target.UnitsInZones by the previous call.
 * With InsideZones set, each pair that has appeared since then produces a message through
 * ProcessNewMessage; otherwise each pair that has disappeared does. The stored set is replaced at
 * the end of every call, so each transition is reported once, and no list of open messages is
 * kept.
 */
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Notifications.Targets;
using System.Linq;

namespace Dalrilin.Notifications.Handlers
{
    public class ZoneNotificationHandler : NotificationHandler<ZoneTarget>
    {
        public ZoneNotificationHandler(INotificationHandlerAggregateService aggregateService)
            : base(aggregateService) { }

        protected override void Process(Notification notification, ZoneTarget target, ResponseProto responseProto)
        {
            if (!(responseProto is LiveDataResponseProto)) return;

            var geofences = (target.Options.ZoneIds != null && target.Options.ZoneIds.Length != 0)
                ? AggregateService.GeofenceRepository.GetAll().Where(geofence => target.Options.ZoneIds.Contains(geofence.Id)).ToList()
                : (new Geofence[] { }).ToList();
            // There is one Arrival per unit and containing zone. A unit inside two overlapping
            // zones therefore yields two entries and can trigger two messages.
            var unitsInZones = new System.Collections.Generic.List<ZoneTarget.Arrival>();

            foreach (var equipment in AggregateService.EquipmentRepository.GetAll()
                .Where(equipment => notification.UnitIds == null || notification.UnitIds.Contains(equipment.Id))
                .Where(equipment => equipment.Data?.Position != null))
            {
                geofences
                    .Where(geofence => geofence.Geometry.Contains(equipment.Data.Position))
                    .Select(x => new ZoneTarget.Arrival { EquipmentId = equipment.Id, Geofence = x, Time = equipment.Data.PositionTime.Value })
                    .ToList()
                    .ForEach(item => unitsInZones.Add(item));
            }

            // These are set differences in both directions, and Except also drops duplicates.
            // Arrival's equality decides which entries count as the same. For example, if the
            // previous set held (unit 5, zone A) and the current set holds (unit 5, zone B), the
            // new list has B and the left list has A.
            var newUnitsInZones = unitsInZones.Except(target.UnitsInZones).ToList();
            var leftUnitsInZones = target.UnitsInZones.Except(unitsInZones).ToList();

            // With no zones selected, or for a unit that has lost its position, the current set
            // has no pair for it. Every stored pair for that unit then counts as left, which
            // matters only in exit mode.
            if (target.Options.InsideZones)
            {
                foreach (var left in newUnitsInZones)
                {
                    // The unit may no longer exist in the repository. Such entries are skipped
                    // without a message.
                    var equipment = AggregateService.EquipmentRepository.GetById(left.EquipmentId);
                    if (equipment != null)
                    {
                        var message = new Message
                        {
                            Notification = notification.Name,
                            EventTime = equipment.Data.LastPositionTime.Value,
                            Equipment = equipment,
                            Position = equipment.Data.Position,
                            Geofence = left.Geofence,
                            Speed = equipment.Data.Speed
                        };

                        ProcessNewMessage(notification, message);
                    }
                }
            }
            else
            {
                // In exit mode, the message carries the zone from the stored pair together with
                // the unit's current position.
                foreach (var left in leftUnitsInZones)
                {
                    var equipment = AggregateService.EquipmentRepository.GetById(left.EquipmentId);
                    if (equipment != null)
                    {
                        var message = new Message
                        {
                            Notification = notification.Name,
                            EventTime = equipment.Data.LastPositionTime.Value,
                            Equipment = equipment,
                            Position = equipment.Data.Position,
                            Geofence = left.Geofence,
                            Speed = equipment.Data.Speed
                        };

                        ProcessNewMessage(notification, message);
                    }
                }
            }

            // This is assigned only after both differences are computed, because they read the old
            // set. The next call compares against this snapshot.
            target.UnitsInZones = unitsInZones;
        }
    }
}
