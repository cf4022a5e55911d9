/*
 * Sends a message for each digital sensor whose name matches the target's wildcard mask when its
 * input turns on. It records sensors that are already on in target.ActiveSensors, so each one
 * fires once per on period. Process drops events of other types or from units outside
 * notification.UnitIds and loads the sensor cache once through Load. It then selects sensors by
 * unit, channel and mask, and adds or removes their ids in ActiveSensors depending on the event
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Extensions;
using Dalrilin.Notifications.Targets;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Events;

namespace Dalrilin.Notifications.Handlers
{
    /// <summary>
    /// Нотификатор, обрабатывает уведомления по цифровым датчикам
    /// </summary>
    public class DigitalSensorNotificationHandler : NotificationHandler<DigitalSensorTarget>
    {
        #region .ctor
        public DigitalSensorNotificationHandler(INotificationHandlerAggregateService aggregateService) : base(aggregateService)
        {
        }

        private bool _loaded;
        List<DigitalSensor> _sensors = new List<DigitalSensor>();
        #endregion .ctor

        #region NotificationHandler
        /// <summary>
        /// Обработка уведомления по цифровым датчикам
        /// </summary>
        /// <param name="notification">Уведомление для обработки</param>
        /// <param name="target">Детали уведомления</param>
        /// <param name="responseProto">Событие/уведомление, которое пришло с Rest-машины</param>
        protected override void Process(Notification notification, DigitalSensorTarget target, ResponseProto responseProto)
        {
            if (!(responseProto is DigitalEventProto protoEvent))
                return;

            var digitalEvent = AggregateService.Mapper.Map<DigitalEvent>(protoEvent);

            if (notification.UnitIds != null && !notification.UnitIds.Contains(digitalEvent.EquipmentId))
                return;

            Load();

            // The mask is converted by WildcardToRegex and matched against Name ignoring case;
            // several sensors can share one channel, and each is handled on its own.
            var sensors = _sensors.Where(s => s.ObjectId == digitalEvent.EquipmentId && s.Channel == digitalEvent.Number && Regex.IsMatch(s.Name, target.Options.NameMask.WildcardToRegex(), RegexOptions.IgnoreCase))
                .OrderBy(s => s.ProcessingPriority).ToList();

            if (!sensors.Any())
                return;

            if (digitalEvent.Value)
            {
                // The unit is looked up once per event and shared by every message built below.
                var equipment = AggregateService.EquipmentRepository.GetById(digitalEvent.EquipmentId);

                // Example: sensors 11 and 12 match and 11 is already active, so only 12 gets a
                // message and is added. A later off event removes both ids and re-arms them.
                foreach (var itSensor in sensors.Where(s => !target.ActiveSensors.Contains(s.SensorId)))
                {
                    var message = new Message
                    {
                        Notification = notification.Name,
                        EventTime = digitalEvent.Time,
                        Equipment = equipment,
                        Position = equipment?.Data?.Position,
                        Speed = equipment?.Data?.Speed,
                        Sensor = itSensor
                    };

                    ProcessNewMessage(notification, message);

                    // ActiveSensors is updated only after ProcessNewMessage returns, so a throw
                    // there leaves the sensor inactive for the next event.
                    target.ActiveSensors.Add(itSensor.SensorId);
                }
            }
            else
            {
                foreach (var itSensor in sensors.Where(s => target.ActiveSensors.Contains(s.SensorId)))
                {
                    target.ActiveSensors.Remove(itSensor.SensorId);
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
                // On an exception the method returns with _loaded still false, so the next event
                // queries the database again.
                using (var dbContext = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorsRepo = new Data.Repository.GenericRepository<SensorBase>(dbContext);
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
