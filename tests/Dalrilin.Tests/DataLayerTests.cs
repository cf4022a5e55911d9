/*
 * Exercises the equipment and geofence units of work, live data and user settings against a real
 * database and the server on the loopback address. Each test makes its own TestUser, seeds rows
 * with TestDatabase.Admin, and then reads through the program's classes. Admin takes psql-style
 * :'p1' parameters and hands back a single value as text. TestSession opens a server connection
 * and closes it on dispose, so work that needs the connection stays inside its using block. Saves
 * that may show a message box go through MessageBoxes.Capture, which runs them on a UI thread and
 * returns the box's text or null.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using AutoMapper;
using Dalrilin.Data.Database;
using Dalrilin.Data.Network;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Service;
using Dalrilin.EventBus;
using Dalrilin.EventBus.Events;
using Dalrilin.MappingProfiles;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The units of work and repositories against the database and server stand-ins, signed in as the program signs in.
    /// </summary>
    public class DataLayerTests
    {
        [Fact]
        public void EquipmentUnitOfWork_LoadsTheSessionsVehiclesAndGroups()
        {
            var user = new TestUser();
            // The group is inserted before the session starts, so LoadEquipments reads it together
            // with the vehicle placed in it.
            var groupId = int.Parse(TestDatabase.Admin("INSERT INTO groups (account_id, kind, group_name) VALUES (:'p1', 'equipment', 'Колонна') RETURNING group_id", user.AccountId));
            AddVehicle(user, "КамАЗ", groupId);
            using (var session = new TestSession(user))
            {
                var unitOfWork = session.EquipmentUnitOfWork();
                unitOfWork.LoadEquipments();

                var vehicle = Assert.Single(unitOfWork.EquipmentRepository.GetAll());
                Assert.Equal("КамАЗ", vehicle.Name);
                Assert.Equal(groupId, vehicle.ParentId);
                Assert.Equal("Колонна", Assert.Single(unitOfWork.EquipmentGroupRepository.GetAll()).Name);
            }
        }

        [Fact]
        public void EquipmentUnitOfWork_ReportsADuplicateUidAndRollsBack()
        {
            var user = new TestUser();
            var uid = AddVehicle(user, "КамАЗ", null);
            using (var session = new TestSession(user))
            {
                var unitOfWork = session.EquipmentUnitOfWork();
                unitOfWork.LoadEquipments();
                var rolledBack = false;
                // Subscribed before the save so the flag records whether the failed save raised
                // Rollback.
                unitOfWork.Rollback += (s, e) => rolledBack = true;

                // The new vehicle reuses the UID already in the table, so the save fails and shows
                // the duplicate-UID message rather than throwing, since Capture would rethrow.
                unitOfWork.EquipmentRepository.Add(new Equipment { Name = "МАЗ", UID = uid });
                var message = MessageBoxes.Capture(unitOfWork.SaveEquipments);

                Assert.Equal($"Объект с таким уникальным UID '{uid}' уже создан в системе", message);
                Assert.True(rolledBack);
                // After the rollback both the in-memory repository and the table still hold just
                // the first vehicle; the Admin count comes back as text.
                Assert.Single(unitOfWork.EquipmentRepository.GetAll());
                Assert.Equal("1", TestDatabase.Admin("SELECT count(*) FROM equipment WHERE account_id = :'p1'", user.AccountId));
            }
        }

        /// <summary>
        /// Expected areas in square metres with a 2% band. The polygon spans 0.01° each way at
        /// latitude 55, about 1.11 km by 0.64 km, near 708,000. The circle expects about π·100² ≈
        /// 31,400.
        /// </summary>
        [Theory]
        [InlineData(GeofenceType.Polygon, "POLYGON ((37 55, 37.01 55, 37.01 55.01, 37 55.01, 37 55))", null, 708000)]
        [InlineData(GeofenceType.Circle, "POINT (37 55)", 100, 31400)]
        public void GeofenceUnitOfWork_SavesANewZoneAndGetsItsAreaBack(GeofenceType type, string wkt, int? wide, double area)
        {
            var user = new TestUser();
            var unitOfWork = new GeofenceUnitOfWork(new TestConnectionStrings(user));
            unitOfWork.LoadZones();

            unitOfWork.GeofenceRepository.Add(new Geofence
            {
                Name = "Склад", Type = type, Geometry = new WKTReader().Read(wkt), Wide = wide, Color = System.Drawing.Color.Red
            });
            // Null means no message box showed, which is how a save without errors looks.
            Assert.Null(MessageBoxes.Capture(unitOfWork.SaveZones));

            var zone = Assert.Single(unitOfWork.GeofenceRepository.GetAll());
            // Saving is expected to fill in the database id, the area and the polygon, and to
            // leave no pending changes.
            Assert.True(zone.Id > 0);
            Assert.InRange(zone.Area.Value, area * 0.98, area * 1.02);
            Assert.NotNull(zone.Polygon);
            Assert.False(unitOfWork.HasChanges());
            // Colors are compared by ARGB because Color equality also compares the known-color
            // name.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), zone.Color.Value.ToArgb());
        }

        [Fact]
        public void GeofenceUnitOfWork_PointsAZoneInANewGroupAtTheGroupsDatabaseId()
        {
            var user = new TestUser();
            var unitOfWork = new GeofenceUnitOfWork(new TestConnectionStrings(user));
            unitOfWork.LoadZones();

            var group = new GeofenceGroup { Name = "Склады" };
            unitOfWork.GeofenceGroupRepository.Add(group);
            // ParentId takes the group's id before anything is saved. The checks below expect it
            // to end up as the id the database gave the group.
            unitOfWork.GeofenceRepository.Add(new Geofence { Name = "Склад", ParentId = group.Id, Type = GeofenceType.Circle, Geometry = new WKTReader().Read("POINT (37 55)"), Wide = 50 });
            Assert.Null(MessageBoxes.Capture(unitOfWork.SaveZones));

            // Admin returns text, hence ToString on the in-memory ParentId.
            var groupId = TestDatabase.Admin("SELECT group_id FROM groups WHERE account_id = :'p1'", user.AccountId);
            Assert.Equal(groupId, TestDatabase.Admin("SELECT parent_id FROM zones WHERE account_id = :'p1'", user.AccountId));
            Assert.Equal(groupId, Assert.Single(unitOfWork.GeofenceRepository.GetAll()).ParentId.ToString());
        }

        [Fact]
        public void LiveData_UpdatesEquipmentDataThroughTheDataRepository()
        {
            var user = new TestUser();
            AddVehicle(user, "КамАЗ", null);
            // A position row one minute old for the new vehicle; speed 42, 9 satellites and
            // longitude 37.5 asserted below must come from this row.
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat, speed, course, satellites) " +
                               "SELECT equipment_id, now() - interval '1 minute', 37.5, 55.7, 42, 90, 9 FROM equipment WHERE account_id = :'p1'", user.AccountId);
            using (var session = new TestSession(user))
            {
                var unitOfWork = session.EquipmentUnitOfWork();
                unitOfWork.LoadEquipments();
                var updated = new ManualResetEventSlim();
                // The handler is kept in a variable so GC.KeepAlive at the end holds it through
                // the wait and the checks.
                Action<EquipmentDataUpdated> onUpdated = _ => updated.Set();
                session.EventAggregator.Subscribe(onUpdated);

                // Waits up to 15 seconds for the session's aggregator to publish
                // EquipmentDataUpdated.
                Assert.True(updated.Wait(TimeSpan.FromSeconds(15)));

                var data = Assert.Single(unitOfWork.EquipmentRepository.GetAll()).Data;
                Assert.Equal(42, data.Speed);
                Assert.Equal(9, data.SatCount);
                Assert.Equal(37.5, data.Position.X);
                GC.KeepAlive(onUpdated);
            }
        }

        [Fact]
        public void UserSettingsRepository_SetComesBackInTheNextSession()
        {
            var user = new TestUser();
            using (var session = new TestSession(user))
            {
                var repository = new UserSettingsRepository(session.Connection);
                var settings = repository.Get();
                settings.GeocodingSettings.AddressFormat = "[city], [street]";
                settings.VisibleGeofences.Add(77);
                repository.Set(settings);
            }

            // Settings saved in one session may reach a new session only after a delay, so each
            // attempt opens a fresh session and polls. After 20 retries 250 ms apart, about 5
            // seconds, it asserts anyway so the failure gets reported.
            for (var attempt = 0; ; attempt++)
            {
                using (var session = new TestSession(user))
                {
                    var repository = new UserSettingsRepository(session.Connection);
                    if (repository.Get().VisibleGeofences.Contains(77) || attempt == 20)
                    {
                        // VisibleGeofences holds long values, hence 77L.
                        Assert.Contains(77L, repository.Get().VisibleGeofences);
                        // The address format is read through a GeocodingSettingsRepository built
                        // on the same settings repository.
                        Assert.Equal("[city], [street]", new GeocodingSettingsRepository(repository).Get().AddressFormat);
                        return;
                    }
                }
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Inserts a vehicle for the user and returns its UID, "uid-" plus the first 12 hex digits
        /// of a new GUID. nullif maps an empty p2 to NULL and otherwise casts it to int.
        /// </summary>
        private static string AddVehicle(TestUser user, string name, int? groupId)
        {
            var uid = "uid-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            TestDatabase.Admin("INSERT INTO equipment (account_id, parent_id, equipment_name, equipment_unique_id) " +
                               "VALUES (:'p1', nullif(:'p2', '')::int, :'p3', :'p4')", user.AccountId, groupId, name, uid);
            return uid;
        }

        /// <summary>
        /// Hands the test user's connection string to the units of work.
        /// </summary>
        internal sealed class TestConnectionStrings : IConnectionStringProvider
        {
            private readonly TestUser _user;
            public TestConnectionStrings(TestUser user) { _user = user; }
            public string ConnectionString => _user.ConnectionString;
        }

        /// <summary>The program's connection to the server on 127.0.0.1:7011, with the live-data repository the program registers.</summary>
        private sealed class TestSession : IDisposable
        {
            private readonly TestUser _user;
            private readonly EquipmentDataRepository _dataRepository;

            /// <summary>
            /// The data repository and the Connection share one EventAggregator, the same one tests
            /// subscribe to. Sign-in with the user's login and password runs here in the
            /// constructor.
            /// </summary>
            public TestSession(TestUser user)
            {
                _user = user;
                EventAggregator = new EventAggregator();
                var mapper = new MapperConfiguration(c => c.AddProfile<NetworkProfile>()).CreateMapper();
                _dataRepository = new EquipmentDataRepository(EventAggregator, mapper);
                Connection = new Connection(EventAggregator);
                Connection.Connect(new IPEndPoint(IPAddress.Loopback, 7011), user.Login, user.Password);
            }

            public EventAggregator EventAggregator { get; }

            public Connection Connection { get; }

            /// <summary>
            /// Each call makes a new unit of work on the session's shared data repository and
            /// connection.
            /// </summary>
            public EquipmentUnitOfWork EquipmentUnitOfWork() => new EquipmentUnitOfWork(new TestConnectionStrings(_user), _dataRepository, Connection);

            /// <summary>
            /// Disconnecting here ends the server session when a using block closes.
            /// </summary>
            public void Dispose() => Connection.Disconnect();
        }

        /// <summary>Runs an action that may show a message box; returns the box's text (closing it), or null when none showed.</summary>
        internal static class MessageBoxes
        {
            /// <summary>
            /// The action runs on its own STA thread because WinForms needs one. While a message
            /// box is open, its modal loop pumps messages, so the Closer timer on that thread
            /// ticks, records the text and closes the box. An exception from the action is caught
            /// there and rethrown on the test thread. With several boxes the last text wins, and
            /// the thread gets 60 seconds.
            /// </summary>
            public static string Capture(Action action)
            {
                string text = null;
                Exception error = null;
                var thread = new Thread(() =>
                {
                    // The timer belongs to this thread and is disposed when the action ends, which
                    // stops it.
                    using (Closer(shown => text = shown))
                    {
                        try { action(); }
                        catch (Exception e) { error = e; }
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the action did not finish");
                if (error != null) throw error;
                return text;
            }

            /// <summary>A started timer of the calling UI thread that closes each message box shown, handing on its text.</summary>
            public static System.Windows.Forms.Timer Closer(Action<string> shown)
            {
                // Ticks every 100 ms, and only while the owning thread pumps messages.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // The box is found by the full name of its form type; its text is read from
                    // the field named msgbox_text.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm");
                    if (box == null) return;
                    shown(AdministrationTests.Field<string>(box, "msgbox_text"));
                    box.Close();
                };
                timer.Start();
                return timer;
            }
        }
    }
}
