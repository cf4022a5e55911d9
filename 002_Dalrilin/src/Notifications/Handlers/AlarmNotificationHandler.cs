/*
 * Raises one alarm message per unit when a digital input on a sensor whose name marks it as an
 * alarm turns on, and clears that message when the input turns off. Process drops events of other
 * types and events from units outside the notification's unit list. It then checks the event
 * against a sensor cache that Load fills once from the database. An on event creates a message
 * only if notification.Target.Messages holds none for that unit, and an off event removes the
 * unit's message so the next on event alerts again.
 */
using System.Collections.Generic;
using System.Linq;

using Dalrilin.Data.Network.DTO;
using Dalrilin.Notifications.Targets;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Events;

namespace Dalrilin.Notifications.Handlers
{
    public class AlarmNotificationHandler : NotificationHandler<AlarmTarget>
    {
        #region .ctor
        public AlarmNotificationHandler(INotificationHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        /// <summary>
        /// Set only after a successful load; while it is false, every event calls Load and tries
        /// the database again.
        /// </summary>
        private bool _loaded;
        List<DigitalSensor> _sensors = new List<DigitalSensor>();
        #endregion .ctor

        #region NotificationHandler
        /// <summary>
        /// Обработка уведомления по тревожным датчикам
        /// </summary>
        /// <param name="notification">Уведомление для обработки</param>
        /// <param name="target">Детали уведомления</param>
        /// <param name="responseProto">Событие/уведомление, которое пришло с Rest-машины</param>
        protected override void Process(Notification notification, AlarmTarget target, ResponseProto responseProto)
        {
            if (!(responseProto is DigitalEventProto protoEvent))
                return;

            var digitalEvent = AggregateService.Mapper.Map<DigitalEvent>(protoEvent);
            // A null UnitIds means every unit is watched; otherwise events from units not in the
            // list are dropped before any database work.
            if (notification.UnitIds != null && !notification.UnitIds.Contains(digitalEvent.EquipmentId))
                return;
            Load();

            var sensors = _sensors.Where(s => s.ObjectId == digitalEvent.EquipmentId)
                .OrderBy(s => s.ProcessingPriority).ToList();
            // Goes on only if at least one sensor on this unit and channel has a lowercased NameEx
            // containing any of the three listed words.
            if (!sensors.Where(s => s.Channel == digitalEvent.Number).Any(s => (s.NameEx.ToLower().Contains("тревога") || s.NameEx.ToLower().Contains("тревожный") || s.NameEx.ToLower().Contains("тревожная"))))
                return;

            if (digitalEvent.Value)
            {
                // Example: an on event for unit 7 with no stored message creates and stores one; a
                // second on event for 7 does nothing until an off event for 7 removes it.
                if (notification.Target.Messages.All(m => m.Equipment.Id != digitalEvent.EquipmentId))
                {
                    var equipment = AggregateService.EquipmentRepository.GetById(digitalEvent.EquipmentId);
                    if (equipment == null)
                        return;

                    var message = new Message
                    {
                        Notification = notification.Name,
                        EventTime = digitalEvent.Time,
                        Equipment = equipment,
                        Position = equipment?.Data?.Position,
                        Speed = equipment?.Data?.Speed
                    };

                    // The message is passed on before it is stored, so if ProcessNewMessage
                    // throws, nothing is stored and the next on event tries again.
                    ProcessNewMessage(notification, message);
                    notification.Target.Messages.Add(message);
                }
            }
            else
            {
                if (notification.Target.Messages.Any(m => m.Equipment.Id == digitalEvent.EquipmentId))
                {
                    var message = notification.Target.Messages.First(m => m.Equipment.Id == digitalEvent.EquipmentId);
                    notification.Target.Messages.Remove(message);
                }
            }
        }
        #endregion NotificationHandler

        private void Load()
        {
            if (_loaded)
            {
                return;
            }

            try
            {
                using (var dbContext = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorsRepo = new Data.Repository.GenericRepository<SensorBase>(dbContext);
                    // Reads every sensor and keeps only DigitalSensor instances; on an exception
                    // _loaded stays false and _sensors keeps its earlier contents.
                    _sensors = sensorsRepo.Query(sensor => true).OfType<DigitalSensor>().ToList();
                }
            }
            catch (System.Exception)
            {
                return;
            }

            _loaded = true;
        }
    }
}
