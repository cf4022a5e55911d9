/*
 * Notifications live in a locked in-memory list that is filled from a JSON file at construction
 * and written back only when Save is called. At construction the assembly is scanned for concrete
 * subclasses of NotificationHandler<T>, each built with the shared aggregate service and keyed by
 * its T, and their NewMessage events are forwarded to the event aggregator. Live-data and
 * digital-event payloads arriving on the aggregator go to the handler matching the runtime type of
 * each enabled notification's Target. Reads take a snapshot copy, so processing runs without
 * holding the lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Dalrilin.Data.Network.DTO;
using Dalrilin.EventBus;
using Dalrilin.Notifications.Handlers;
using Dalrilin.Notifications.Parameters;

namespace Dalrilin.Notifications
{
    public interface INotificationSettings
    {
        string FolderName { get; }
        string FileName { get; }
    }

    public interface INotificationService
    {
        Notification[] GetNotifications();
        MessageParameterBase[] GetMessageParameters();

        void AddNotification(Notification notification);
        void DelNotification(Notification notification);

        void Save();
    }

    /// <summary>
    /// Keeps the notifications in a local JSON file and runs every enabled one through the handler
    /// of its target type on each live-data update and digital event.
    /// </summary>
    public class NotificationService : INotificationService
    {
        private static readonly NLog.Logger _logger = NLog.LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// Guards every access to _notifications.
        /// </summary>
        private readonly object _sync = new object();
        private readonly INotificationSettings _settings;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Add throws if two handler classes share a target type, which fails construction.
        /// </summary>
        private readonly Dictionary<Type, NotificationHandlerBase> _handlers = new Dictionary<Type, NotificationHandlerBase>();
        private readonly List<Notification> _notifications;

        public NotificationService(INotificationSettings settings, IEventAggregator eventAggregator, INotificationHandlerAggregateService aggregateService)
        {
            _settings = settings;
            _eventAggregator = eventAggregator;

            // One handler per NotificationHandler<T>, found by the target type T.
            foreach (var type in typeof(NotificationHandlerBase).Assembly.GetTypes().Where(t => !t.IsAbstract && t.BaseType != null
                && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(NotificationHandler<>)))
            {
                // Each handler class needs a public constructor taking the aggregate service,
                // otherwise CreateInstance throws and the service cannot be built.
                var handler = (NotificationHandlerBase)Activator.CreateInstance(type, aggregateService);
                handler.NewMessage += Handler_NewMessage;
                // The key is T of the direct base type, e.g. a class deriving
                // NotificationHandler<Geofence> is keyed by Geofence.
                _handlers.Add(type.BaseType.GetGenericArguments()[0], handler);
            }

            // Loaded before subscribing, so the first incoming payload already sees the stored
            // notifications.
            _notifications = Load();

            _eventAggregator.Subscribe<LiveDataResponseProto>(Process);
            _eventAggregator.Subscribe<DigitalEventProto>(Process);
        }

        private string FilePath => Path.Combine(_settings.FolderName, _settings.FileName);

        public Notification[] GetNotifications()
        {
            lock (_sync)
            {
                // A copy, so callers can enumerate it while others add or remove.
                return _notifications.ToArray();
            }
        }

        /// <summary>
        /// First() throws InvalidOperationException when no handler class was found.
        /// </summary>
        public MessageParameterBase[] GetMessageParameters()
        {
            // Every handler holds one instance of each parameter, in the order they are applied.
            return _handlers.Values.First().Parameters.ToArray();
        }

        public void AddNotification(Notification notification)
        {
            lock (_sync)
            {
                // Duplicates are allowed, and nothing reaches disk until Save.
                _notifications.Add(notification);
            }
        }

        public void DelNotification(Notification notification)
        {
            lock (_sync)
            {
                // Removes only the first equal item; a missing item is ignored.
                _notifications.Remove(notification);
            }
        }

        public void Save()
        {
            // Serialized under the lock but written outside it, so file I/O does not block other
            // callers; I/O exceptions reach the caller, unlike in Load.
            string json;
            lock (_sync)
            {
                json = JsonConvert.SerializeObject(_notifications, Formatting.Indented);
            }

            Directory.CreateDirectory(_settings.FolderName);
            File.WriteAllText(FilePath, json);
        }

        private List<Notification> Load()
        {
            // Any read or parse failure is logged and yields an empty list, so a bad file does not
            // stop construction.
            try
            {
                if (File.Exists(FilePath))
                {
                    // A file holding JSON null deserializes to null, hence the fallback.
                    return JsonConvert.DeserializeObject<List<Notification>>(File.ReadAllText(FilePath)) ?? new List<Notification>();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Ошибка загрузки уведомлений из файла " + FilePath);
            }

            return new List<Notification>();
        }

        private void Process(LiveDataResponseProto responseProto)
        {
            // The cast selects the ResponseProto overload; without it this method would call
            // itself.
            Process((ResponseProto)responseProto);
        }

        private void Process(DigitalEventProto responseProto)
        {
            Process((ResponseProto)responseProto);
        }

        private void Process(ResponseProto responseProto)
        {
            // Only notifications with State true run, over a snapshot, so changes during
            // processing apply from the next payload.
            foreach (var notification in GetNotifications().Where(n => n.State))
            {
                // The match is on the exact runtime type, so a Target of a subclass of some
                // handler's T finds no handler and is skipped.
                if (notification.Target == null || !_handlers.TryGetValue(notification.Target.GetType(), out var handler))
                    continue;

                // One failing notification must not stop the others.
                try
                {
                    handler.Process(notification, responseProto);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Ошибка обработки уведомления " + notification.Name);
                }
            }
        }

        private void Handler_NewMessage(object sender, NewMessageEventArgs e)
        {
            // Publish infers its type from the static type of e.Message, so subscribers must
            // subscribe to that type.
            _eventAggregator.Publish(e.Message);
        }
    }
}
