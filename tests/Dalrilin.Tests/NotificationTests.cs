/*
 * Runs NotificationService with the program's handlers against Repositories, one in-memory object
 * that serves as the equipment and geofence store and as the handler and parameter services. A
 * single EventAggregator both triggers the handlers and carries the resulting Message objects,
 * which the constructor collects into _messages. Each test adds rules built by Rule, changes a
 * unit's live data or publishes digital events, then checks the collected messages. Settings point
 * the service at a temp folder named with a GUID per instance, which Dispose deletes. Two tests
 * read sensors from a real database through TestUser and TestDatabase, and each test ends with
 * GC.KeepAlive on the service so it is still reachable after the last publish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.EventBus;
using Dalrilin.MappingProfiles;
using Dalrilin.Notifications;
using Dalrilin.Notifications.Handlers;
using Dalrilin.Notifications.Options;
using Dalrilin.Notifications.Parameters;
using Dalrilin.Notifications.Targets;
using Dalrilin.Notifications.UI;
using NetTopologySuite.Geometries;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// NotificationService with the program's handlers, fed LiveDataResponseProto through the event aggregator
    /// as the connection does. The units and zones the handlers read are held by a small in-test repository.
    /// </summary>
    public class NotificationTests : IDisposable
    {
        private static readonly GeometryFactory Factory = new GeometryFactory();
        /// <summary>
        /// "N" formats the GUID as 32 hex digits without hyphens, so every test instance gets its
        /// own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "notif_" + Guid.NewGuid().ToString("N"));
        private readonly Repositories _repositories = new Repositories();
        private readonly EventAggregator _eventAggregator = new EventAggregator();
        private readonly List<Message> _messages = new List<Message>();

        public NotificationTests()
        {
            // Subscribed before any service exists, so messages from every service built on this
            // aggregator are caught.
            _eventAggregator.Subscribe<Message>(_messages.Add);
        }

        public void Dispose()
        {
            // No folder exists when nothing was saved or written; the delete is recursive.
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void SpeedingRaisesOneMessageUntilTheSpeedDrops()
        {
            var service = NewService();
            service.AddNotification(Rule("SpeedTarget", new SpeedTargetOptions { MaxSpeed = 90 }));
            var unit = _repositories.AddUnit(1, "Камаз", 0.5, 0.5);

            // 100 is over 90 and raises a message, 110 is still over and raises none, 50 drops
            // below and resets, and the last 100 raises again, giving two messages of 100.
            foreach (var speed in new[] { 100f, 110f, 50f, 100f })
            {
                unit.Data.Speed = speed;
                // The response carries no data; the handlers read the unit's changed data from the
                // repositories.
                _eventAggregator.Publish(new LiveDataResponseProto());
            }

            Assert.Equal(new float?[] { 100f, 100f }, _messages.Select(m => m.Speed));
            GC.KeepAlive(service);
        }

        [Fact]
        public void GeofenceRulesRaiseEntryThenExit()
        {
            var service = NewService();
            // The Envelope arguments are min x, max x, min y, max y, so the zone is the unit
            // square from 0 to 1.
            _repositories.Geofences.Add(new Geofence { Id = 7, Name = "База", Geometry = Factory.ToGeometry(new Envelope(0, 1, 0, 1)) });
            service.AddNotification(Rule("ZoneTarget", new ZoneTargetOptions { InsideZones = true, ZoneIds = new long[] { 7 } }, "[UNIT] вошел в [ZONE]"));
            service.AddNotification(Rule("ZoneTarget", new ZoneTargetOptions { InsideZones = false, ZoneIds = new long[] { 7 } }, "[UNIT] вышел из [ZONE]"));
            var unit = _repositories.AddUnit(1, "Камаз", 2, 2);

            // The unit starts at (2, 2), outside; x=0.5 enters and raises the entry message, the
            // second 0.5 raises nothing, and 2 leaves and raises the exit message.
            foreach (var x in new[] { 2, 0.5, 0.5, 2 })
            {
                unit.Data.Position = new Point(x, 0.5);
                _eventAggregator.Publish(new LiveDataResponseProto());
            }

            Assert.Equal(new[] { "Камаз вошел в База", "Камаз вышел из База" }, _messages.Select(m => m.MessageText));
            GC.KeepAlive(service);
        }

        [Fact]
        public void RulesSurviveSaveAndReload()
        {
            var chat = new ChatInfo { Id = 42, Title = "Диспетчеры" };
            // This service has its own aggregator, so nothing it raises reaches _messages; it only
            // writes the file.
            var first = new NotificationService(new Settings(_folder), new EventAggregator(), _repositories);
            var rule = Rule("SpeedTarget", new SpeedTargetOptions { MaxSpeed = 60 });
            rule.Chat = chat;
            rule.UnitIds = new long[] { 1 };
            first.AddNotification(rule);
            first.Save();

            // Built on the same folder, so it loads the file the first service saved.
            var service = NewService();
            var reloaded = Assert.Single(service.GetNotifications());
            Assert.Equal(new long[] { 1 }, reloaded.UnitIds);
            // Equal rather than Same: the reloaded chat is a new object and has to compare equal
            // by value.
            Assert.Equal(chat, reloaded.Chat);

            // The reloaded rule keeps its target type and options: 70 km/h is over its 60.
            var unit = _repositories.AddUnit(1, "Камаз", 0.5, 0.5);
            // The rule is limited to unit 1, the id given here.
            unit.Data.Speed = 70;
            _eventAggregator.Publish(new LiveDataResponseProto());
            Assert.Single(_messages);
            GC.KeepAlive(service);
        }

        [Fact]
        public void MessageTextHasItsParametersReplacedAndGoesToTheChat()
        {
            var log = Path.Combine(_folder, "telegram.log");
            Directory.CreateDirectory(_folder);
            // Points the Telegram target at this log file, which the test reads to see what was
            // sent.
            Environment.SetEnvironmentVariable("DALRILIN_TELEGRAM_LOG", log);
            var service = NewService();
            _repositories.Geofences.Add(new Geofence { Id = 7, Name = "Трасса", Geometry = Factory.ToGeometry(new Envelope(0, 1, 0, 1)) });
            var rule = Rule("SpeedTarget", new SpeedTargetOptions { MaxSpeed = 90, InsideZones = true, ZoneIds = new long[] { 7 } },
                "[UNIT] [SPEED] км/ч в [ZONE] [OSM_LINK][SENSOR]");
            rule.Chat = new ChatInfo { Id = 42, Title = "Диспетчеры" };
            service.AddNotification(rule);
            // The point (0.5, 0.25) is inside zone 7 and 97.6 is over 90, so the zone-limited rule
            // fires.
            _repositories.AddUnit(1, "Камаз", 0.5, 0.25).Data.Speed = 97.6f;

            _eventAggregator.Publish(new LiveDataResponseProto());

            // [SPEED] is rounded, 97.6 to 98; the link puts y (0.25) as latitude and x (0.5) as
            // longitude with five decimals; [SENSOR] becomes empty for a speed rule.
            const string text = "Камаз 98 км/ч в Трасса http://www.openstreetmap.org/?mlat=0.25000&mlon=0.50000&zoom=15&layers=M";
            Assert.Equal(text, Assert.Single(_messages).MessageText);
            // The log's last line ends with tab-separated fields: the chat id 42, "message", and
            // then the text.
            Assert.EndsWith("\t42\tmessage\t" + text, File.ReadAllText(log).TrimEnd());
            GC.KeepAlive(service);
        }

        [Fact]
        public void MessagesWindowFlagsNewMessages()
        {
            // The form listens on the same aggregator and is created before the service.
            using (var form = new FormMessages(_eventAggregator))
            {
                var changes = 0;
                form.NewMessagesChanged += (s, e) => changes++;
                var service = NewService();
                service.AddNotification(Rule("SpeedTarget", new SpeedTargetOptions { MaxSpeed = 90 }));
                _repositories.AddUnit(1, "Камаз", 0.5, 0.5).Data.Speed = 100;

                _eventAggregator.Publish(new LiveDataResponseProto());

                // One message sets NewMessages and raises NewMessagesChanged exactly once.
                Assert.True(form.NewMessages);
                Assert.Equal(1, changes);
                GC.KeepAlive(service);
            }
        }

        [Fact]
        public void DigitalSensorRuleRaisesOnItsChannelOncePerSwitchOn()
        {
            var user = new TestUser();
            // The admin query inserts a unit for the test user's account and returns its new id as
            // text.
            var unitId = long.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'ТС') RETURNING equipment_id", user.AccountId));
            // A digital sensor on channel 2 of that unit.
            TestDatabase.Admin("INSERT INTO sensors (sensor_type, object_id, name, channel) VALUES ('Digital', :'p1', 'Дверь', 2)", unitId);
            _repositories.DbContextFactory = new SensorDbContextFactory(new ConnectionStringProvider { ConnectionString = user.ConnectionString });
            // The mapper uses the network profile the sensor handler relies on.
            _repositories.Mapper = new MapperConfiguration(c => c.AddProfile<NetworkProfile>()).CreateMapper();
            _repositories.AddUnit(unitId, "Камаз", 0.5, 0.5);
            var service = NewService();
            // The lowercase mask has to match the sensor's name, which begins with a capital
            // letter.
            service.AddNotification(Rule("DigitalSensorTarget", new DigitalSensorOptions { NameMask = "дв*" }, "[UNIT] включен [SENSOR]"));

            // Channel 3 has no sensor; a second "on" repeats nothing until an "off" arrives.
            foreach (var (channel, value) in new[] { (3, true), (2, true), (2, true), (2, false), (2, true) })
                _eventAggregator.Publish(new DigitalEventProto { EquipmentId = unitId, Number = (byte)channel, Value = value, Time = 1700000000 });

            Assert.Equal(new[] { "Камаз включен Дверь", "Камаз включен Дверь" }, _messages.Select(m => m.MessageText));
            GC.KeepAlive(service);
        }

        [Fact]
        public void DigitalSensorRuleLoadsTheSensorsAgainAfterAFailedFirstLoad()
        {
            var user = new TestUser();
            var unitId = long.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'ТС') RETURNING equipment_id", user.AccountId));
            TestDatabase.Admin("INSERT INTO sensors (sensor_type, object_id, name, channel) VALUES ('Digital', :'p1', 'Дверь', 2)", unitId);
            // The database factory is left unset here and is set only just before the first event.
            _repositories.Mapper = new MapperConfiguration(c => c.AddProfile<NetworkProfile>()).CreateMapper();
            _repositories.AddUnit(unitId, "Камаз", 0.5, 0.5);
            var service = NewService();
            service.AddNotification(Rule("DigitalSensorTarget", new DigitalSensorOptions { NameMask = "дв*" }, "[UNIT] включен [SENSOR]"));

            // The database is out of reach at the first event, then back.
            _repositories.DbContextFactory = new SensorDbContextFactory(new ConnectionStringProvider { ConnectionString = user.ConnectionString.Replace("Host=127.0.0.1", "Host=127.0.0.1;Port=1") });
            // Port 1 is unreachable, so loading sensors for this event fails and it raises no
            // message.
            _eventAggregator.Publish(new DigitalEventProto { EquipmentId = unitId, Number = 2, Value = true, Time = 1700000000 });
            _repositories.DbContextFactory = new SensorDbContextFactory(new ConnectionStringProvider { ConnectionString = user.ConnectionString });
            // One second later, with the working connection, the sensors load and this event
            // raises the only message.
            _eventAggregator.Publish(new DigitalEventProto { EquipmentId = unitId, Number = 2, Value = true, Time = 1700000001 });

            Assert.Equal(new[] { "Камаз включен Дверь" }, _messages.Select(m => m.MessageText));
            GC.KeepAlive(service);
        }

        [Theory]
        [InlineData("Диспетчеры", 42L)]
        [InlineData("42", 42L)]
        [InlineData("777", 777L)]
        [InlineData("", null)]
        [InlineData("чат", null)]
        public void TextPageTakesAKnownChatOrATypedChatId(string text, long? id)
        {
            var known = new ChatInfo { Id = 42, Title = "Диспетчеры" };
            // No parameters are offered, and the only known chat has id 42.
            using (var page = new WizardPageText(null, new[] { known }, new MessageParameterBase[0]))
            {
                // Searches nested controls as well, and sets the chat box text as if it were
                // typed.
                page.Controls.Find("comboBoxChat", true)[0].Text = text;

                // A known title or a typed id equal to a known chat gives that chat; another
                // number gives a chat with that id; empty or non-numeric text gives null.
                Assert.Equal(id, page.Chat?.Id);
                if (id == 42)
                    Assert.Same(known, page.Chat);
            }
        }

        /// <summary>
        /// Every call shares the test's folder, aggregator and repositories, so a reloaded service
        /// sees what an earlier one saved.
        /// </summary>
        private NotificationService NewService() => new NotificationService(new Settings(_folder), _eventAggregator, _repositories);

        /// <summary>
        /// Builds an enabled rule whose target is the program's target class of the given name, with the given
        /// options and text.
        /// </summary>
        private static Notification Rule(string target, OptionsBase options, string text = "[UNIT]")
        {
            // throwOnError is true, so a wrong target name fails at once instead of returning
            // null.
            var type = typeof(TargetBase).Assembly.GetType("Dalrilin.Notifications.Targets." + target, true);
            var instance = (TargetBase)Activator.CreateInstance(type);
            // Options is set by reflection on the concrete type, because the base type is not used
            // for it.
            type.GetProperty("Options").SetValue(instance, options);
            // State true makes the rule active from the moment it is added.
            return new Notification { Name = target, Text = text, State = true, Target = instance };
        }

        private sealed class ConnectionStringProvider : IConnectionStringProvider
        {
            public string ConnectionString { get; set; }
        }

        private sealed class Settings : INotificationSettings
        {
            public Settings(string folder) => FolderName = folder;
            public string FolderName { get; }
            /// <summary>
            /// The rules file is read and written in FolderName under this name.
            /// </summary>
            public string FileName => "notifications.json";
        }

        /// <summary>The units (with their live data) and zones the handlers read.</summary>
        private sealed class Repositories : INotificationHandlerAggregateService, IMessageParameterAggregateService, IEquipmentRepository, IGeofenceRepository
        {
            public List<Equipment> Units { get; } = new List<Equipment>();
            public List<Geofence> Geofences { get; } = new List<Geofence>();

            public Equipment AddUnit(long id, string name, double x, double y)
            {
                var now = DateTime.Now;
                // All the timestamps are set to now; the position is (x, y) with x as longitude.
                var unit = new Equipment
                {
                    Id = id, Name = name,
                    Data = new EquipmentData { EquipmentId = id, AccessTime = now, RecordTime = now, LastPositionTime = now, PositionTime = now, Position = new Point(x, y) }
                };
                Units.Add(unit);
                return unit;
            }

            /// <summary>
            /// Every service property returns this object, so the handlers and parameters all read
            /// the same unit and zone lists.
            /// </summary>
            public IEquipmentRepository EquipmentRepository => this;
            public ISensorDbContextFactory DbContextFactory { get; set; }
            public IGeofenceRepository GeofenceRepository => this;
            public ITelegramTokenProvider TelegramTokenProvider { get; } = new TelegramTokenProvider();
            public IMessageParameterAggregateService MessageParameterAggregateService => this;
            public IMapper Mapper { get; set; }

            /// <summary>
            /// The accessors ignore subscribers, so Changed is never raised.
            /// </summary>
            public event EventHandler Changed { add { } remove { } }
            public void PerformChanged() { }
            public void Add(Equipment entity) => Units.Add(entity);
            public void Edit(Equipment entity) { }
            public void Delete(Equipment entity) => Units.Remove(entity);
            /// <summary>
            /// Both repository interfaces declare GetAll with different item types, so each is
            /// implemented explicitly.
            /// </summary>
            IEnumerable<Equipment> IEquipmentRepository.GetAll() => Units;
            /// <summary>
            /// The equipment lookup takes a nullable id; a null matches no unit.
            /// </summary>
            public Equipment GetById(long? id) => Units.FirstOrDefault(u => u.Id == id);
            public void SetCounters(Equipment entity, double mileage, double engineHours) { }
            public void Add(Geofence entity) => Geofences.Add(entity);
            public void Edit(Geofence entity) { }
            public void Delete(Geofence entity) => Geofences.Remove(entity);
            IEnumerable<Geofence> IGeofenceRepository.GetAll() => Geofences;
            public Geofence GetById(long id) => Geofences.FirstOrDefault(g => g.Id == id);
        }
    }
}
