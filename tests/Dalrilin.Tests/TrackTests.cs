/*
 * Checks track loading and editing, the track info block's drawing, coordinate display, sensor
 * indicators and the track segment report. Tests insert rows with TestDatabase.Admin under a fresh
 * TestUser, then read them back through a PgSqlConnection opened with that user's connection
 * string, so each test sees only its own equipment. Interfaces the code needs are built by Fake, a
 * Castle DynamicProxy proxy whose members answer by method name; property getters arrive as
 * "get_Name". ProbeTrackLayer subclasses TrackLayer to reach its protected lists and its
 * connection-state loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Net;
using Autofac;
using Castle.DynamicProxy;
using Dalrilin.Data.Network;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.GIS.Controls;
using Dalrilin.GIS.Layers.Track;
using Dalrilin.GIS.Layers.Track.Markers;
using Dalrilin.GIS.Layers.Track.States;
using Dalrilin.GIS.Layers.Track.Views;
using Dalrilin.Reports;
using Dalrilin.Reports.TrackSegment;
using Dalrilin.Sensors;
using Dalrilin.UI;
using Devart.Data.PostgreSql;
using Xunit;

namespace Dalrilin.Tests
{
    public class TrackTests
    {
        /// <summary>An interface whose members answer through the given function (null: default value).</summary>
        private static T Fake<T>(Func<string, object> answer = null) where T : class =>
            new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Answer(answer ?? (_ => null)));

        /// <summary>
        /// Every call passes its method name to the function. A null answer becomes the zeroed
        /// value of a value-type return (0, false) and null otherwise, so unanswered members never
        /// throw.
        /// </summary>
        private sealed class Answer : IInterceptor
        {
            private readonly Func<string, object> _answer;
            public Answer(Func<string, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                // void is excluded because Activator cannot create an instance of it.
                invocation.ReturnValue = _answer(invocation.Method.Name) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }

        /// <summary>The track layer with its loaded points in view.</summary>
        private sealed class ProbeTrackLayer : TrackLayer
        {
            /// <summary>
            /// Adds no behaviour; it only exposes the protected _locations and _states and
            /// LoadConnectionStates.
            /// </summary>
            public ProbeTrackLayer(Equipment equipment) : base("Трек", equipment, Color.Green, 0) { }
            public List<TrackPoint> Points => _locations;
            public List<StatesInformation> States => _states;
            public void LoadConnections(PgSqlConnection connection, DateTime from, DateTime till) => LoadConnectionStates(connection, from, till);
        }

        [Fact]
        public void TrackLayerLoadsTheInsertedPointsInTimeOrderWithTheirSpeeds()
        {
            var user = new TestUser();
            var t0 = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local);
            // RETURNING makes psql print only the new id, which long.Parse then reads.
            var id = long.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name, equipment_label) VALUES (:'p1', 'v', 'V1') RETURNING equipment_id", user.AccountId));
            // Odometer readings are 1, 1.5 and 2.25 km at minutes 1 to 3. The fourth row, two
            // hours on, lies past the one-hour window loaded below.
            TestDatabase.Admin(@"INSERT INTO positions (equipment_id, record_time, lon, lat, speed, course, satellites, mileage) VALUES
                (:'p1', :'p2', 37.6, 55.7, 12, 90, 9, 1), (:'p1', :'p3', 37.61, 55.7, 40, 90, 9, 1.5),
                (:'p1', :'p4', 37.62, 55.7, 0, 0, 8, 2.25), (:'p1', :'p5', 37.63, 55.7, 99, 0, 8, 3);",
                id, t0.AddMinutes(1), t0.AddMinutes(2), t0.AddMinutes(3), t0.AddHours(2));

            var layer = new ProbeTrackLayer(new Equipment { Id = id, Label = "V1" });
            using (var connection = new PgSqlConnection(user.ConnectionString))
            {
                connection.Open();
                layer.LoadInterval(connection, t0, t0.AddHours(1));
            }

            // Indexes start at 0 in time order, and speeds come back as stored.
            Assert.Equal(new[] { (0, t0.AddMinutes(1), 12.0), (1, t0.AddMinutes(2), 40.0), (2, t0.AddMinutes(3), 0.0) },
                layer.Points.Select(p => (p.Index, p.Time, p.Speed)));
            // Each point carries the metres from the previous one (the odometer is in km); the clock before the first fix stands on it.
            Assert.Equal(new[] { 0.0, 500, 750 }, layer.Points.Select(p => p.Race));
            Assert.Equal(0, layer.CurrentLocationIndex);

            // Minute 2.5 falls between point 1 (minute 2) and point 2 (minute 3). The current
            // point is the last one not after it, index 1, and CurrentRace is its 500 m.
            layer.CurrentTime = t0.AddMinutes(2.5);
            Assert.Equal((1, 500.0), (layer.CurrentLocationIndex, layer.CurrentRace));
        }

        // A connection state takes the vehicle's place at its time, read from the geometry column; with no fix at all it has no place.
        [Fact]
        public void ConnectionStatesCarryTheVehiclesPlace()
        {
            var user = new TestUser();
            var t0 = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local);
            var id = long.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'v') RETURNING equipment_id", user.AccountId));
            TestDatabase.Admin("INSERT INTO connection_states (equipment_id, record_time, state) VALUES (:'p1', :'p2', 0), (:'p1', :'p3', 1)", id, t0.AddMinutes(2), t0.AddMinutes(5));
            // Each call builds a fresh layer, so the second load sees the position inserted in
            // between. Assert.Single needs both state rows to land in one StatesInformation.
            StateBase Load()
            {
                var layer = new ProbeTrackLayer(new Equipment { Id = id, Label = "V1" });
                using (var connection = new PgSqlConnection(user.ConnectionString))
                {
                    connection.Open();
                    layer.LoadConnections(connection, t0, t0.AddHours(1));
                }
                return Assert.Single(layer.States).States[0];
            }

            // No positions row exists yet.
            Assert.Null(Load().Location);
            // Adds a fix at minute 1, before the first state at minute 2.
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat) VALUES (:'p1', :'p2', 37.62, 55.75)", id, t0.AddMinutes(1));
            var place = Load().Location;
            Assert.Equal((37.62, 55.75), (place.X, place.Y));
        }

        /// <summary>
        /// Ctrl+Alt+Shift+Del back from the mark on point 5 to point 2 in the track window (its layer kind, TrackLayerEx):
        /// the track drops points 2, 3 and 4, and so does the table; no paint meets the mark's old index, past the
        /// shortened track's end; the current point is the last one up to the shown time, and the window's list hears of it.
        /// </summary>
        [Fact]
        public void DeletingASpanOfPointsLeavesTheTableAsTheTrack()
        {
            var user = new TestUser();
            var t0 = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local);
            var id = long.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'v') RETURNING equipment_id", user.AccountId));
            // unnest turns the array that TestDatabase sends for a list into eight rows, so point
            // index and minute agree, from 0 to 7.
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat, speed) SELECT :'p1', t, 37.6, 55.7, 40 FROM unnest(:'p2'::timestamptz[]) t",
                id, Enumerable.Range(0, 8).Select(m => t0.AddMinutes(m)).ToArray());
            // Signs the shared context's container Connection in as this test's user; the finally
            // disconnects it whatever happens.
            var context = DalrilinApplicationContext.Instance;
            (context.ServerHost, context.Login, context.Password) = ("127.0.0.1", user.Login, user.Password);
            var connection = context.Container.Resolve<Connection>();
            connection.Connect(new IPEndPoint(IPAddress.Loopback, 7011), user.Login, user.Password);
            // The factory is handed over through the faked aggregate's DbContextFactory getter;
            // its other members answer default.
            var factory = new SensorDbContextFactory(new DataLayerTests.TestConnectionStrings(user));
            var layer = new VesselTrackLayer("Трек", new Equipment { Id = id, Label = "V1" }, Color.Green,
                Fake<IUiAggregateService>(m => m == "get_DbContextFactory" ? factory : null), new List<ViewBase>());
            var changed = new List<string>();
            layer.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Records ZeroLocationIndex at each map Refresh, which is the mark any paint would
            // see.
            var paintedMarks = new List<int?>();
            try
            {
                layer.LoadInterval(t0, t0.AddHours(1));
                // The mark is on point 5 and the shown time is minute 2, which makes point 2
                // current before the deletion.
                layer.ZeroLocationIndex = 5;
                layer.CurrentTime = t0.AddMinutes(2);
                // The map is set after the mark, so each recorded refresh comes from SetMap or the
                // deletion.
                layer.SetMap(Fake<IMapControl>(m =>
                {
                    if (m == nameof(IMapControl.Refresh)) paintedMarks.Add(layer.ZeroLocationIndex);
                    return m == "get_Control" ? new System.Windows.Forms.Control() : null;
                }));
                // Removing indexes 2 to 4 leaves minutes 0, 1, 5, 6 and 7: five points, at indexes
                // 0 to 4.
                layer.DeletePoints(2, 5);
            }
            finally
            {
                connection.Disconnect();
            }

            Assert.Equal(new[] { 0, 1, 5, 6, 7 }, layer.Locations.Select(p => (int)(p.Time - t0).TotalMinutes));
            Assert.Equal("5", TestDatabase.Admin("SELECT count(*) FROM positions WHERE equipment_id = :'p1'", id));
            Assert.NotEmpty(paintedMarks);
            // The old mark 5 equals the new count, one past the last index 4, so any paint that
            // still holds it fails here.
            Assert.All(paintedMarks, mark => Assert.True(mark == null || mark < layer.Locations.Count));
            // The point at minute 2 is gone, so the last point up to the shown time is the one at
            // minute 1.
            Assert.Equal(t0.AddMinutes(1), layer.Locations[layer.CurrentLocationIndex].Time);
            Assert.Contains(nameof(layer.Locations), changed);
        }

        /// <summary>
        /// The vehicle track's info block right-aligns its readouts with a format of its own: the shared default, which
        /// every format-less text follows under Mono (names on the map, the ruler), stays left-aligned.
        /// </summary>
        [Fact]
        public void TheTrackInfoBlockLeavesTheDefaultTextFormatAsItWas()
        {
            var layer = new EquipmentTrackLayer("Трек", 1, Color.Green, Fake<IReportHandlerAggregateService>());
            layer.SetMap(Fake<IMapControl>(m => m == "get_Control" ? new System.Windows.Forms.Control() : m == "get_Height" ? (object)300 : null));

            using (var bitmap = new Bitmap(400, 300))
            using (var g = Graphics.FromImage(bitmap))
            {
                layer.Render(g);
            }

            // GenericDefault starts as Near, so any write of Far into it during Render shows here.
            Assert.Equal(StringAlignment.Near, StringFormat.GenericDefault.Alignment);
        }

        /// <summary>The track window's points list rounds to the precision it shows before splitting: no 60 seconds or minutes.</summary>
        [Fact]
        public void TrackPointsShowMinutesAndSecondsRounded()
        {
            var context = DalrilinApplicationContext.Instance;
            // The type is taken by name from FormTrack's assembly and built by Activator.
            // Arguments must therefore match its constructor by position and type, (short)0
            // included.
            var type = typeof(Dalrilin.UI.Track.FormTrack).Assembly.GetType("Dalrilin.UI.Track.TrackPoint");
            // PositionDataFormat is a shared setting; the finally puts it back for the other
            // tests.
            var saved = context.PositionDataFormat;
            try
            {
                context.PositionDataFormat = PositionDataFormat.DegreesMinutesSeconds;
                // Latitude 56.149999 gives 0.149999 × 60 = 8.99994' and 0.99994 × 60 = 59.9964".
                // Split first, it would read 08'60.0"; rounded first to 0.1", it reads 09'00.0".
                // Longitude 37.999999 likewise carries over to 38°.
                var point = Activator.CreateInstance(type, 1, DateTime.Today, new NetTopologySuite.Geometries.Point(37.999999, 56.149999), 0.0, (short)0, 0.0, (short)0);
                (string, string) Shown() => ((string)type.GetProperty("Latitude").GetValue(point), (string)type.GetProperty("Longitude").GetValue(point));
                Assert.Equal(("56°09'00.0\"с.ш.", "38°00'00.0\"в.д."), Shown());
                context.PositionDataFormat = PositionDataFormat.DegreesMinutes;
                // Shown as minutes with three decimals, 8.99994' rounds to 09.000'.
                Assert.Equal(("56°09.000'с.ш.", "38°00.000'в.д."), Shown());
            }
            finally
            {
                context.PositionDataFormat = saved;
            }
        }

        [Fact]
        public void UniversalViewBuildsSpeedAndPowerIndicatorsFromReadings()
        {
            var user = new TestUser();
            var t0 = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local);
            var id = long.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'v') RETURNING equipment_id", user.AccountId));
            // The parameters are the id, then minutes 1, 2 and 3, then two hours. The last lies
            // outside the window, so speed keeps 12 and 40 and drops 99, while power has rows at
            // minutes 1 and 3.
            TestDatabase.Admin(@"INSERT INTO positions (equipment_id, record_time, lon, lat, speed) VALUES
                (:'p1', :'p2', 37.6, 55.7, 12), (:'p1', :'p3', 37.61, 55.7, 40), (:'p1', :'p5', 37.62, 55.7, 99);
                INSERT INTO power_supply (equipment_id, record_time, supply_voltage) VALUES (:'p1', :'p2', 12500), (:'p1', :'p4', 24000);",
                id, t0.AddMinutes(1), t0.AddMinutes(2), t0.AddMinutes(3), t0.AddHours(2));
            // Its id goes to the ExternalPowerSensor that the faked repository's GetLocal returns,
            // reached through the faked unit of work's SensorRepository getter.
            var sensorId = int.Parse(TestDatabase.Admin("INSERT INTO sensors (sensor_type, object_id, name) VALUES ('ExternalPower', :'p1', 'p') RETURNING sensor_id", id));
            var sensors = new List<SensorBase> { new ExternalPowerSensor { SensorId = sensorId } };
            var repository = Fake<ISensorRepository>(m => m == nameof(ISensorRepository.GetLocal) ? sensors : null);
            var unitOfWork = Fake<ISensorUnitOfWork>(m => m == "get_SensorRepository" ? repository : null);

            var view = new UniversalView(id);
            using (var connection = new PgSqlConnection(user.ConnectionString))
            {
                connection.Open();
                view.LoadInterval(unitOfWork, connection, t0, t0.AddHours(1));
            }

            // ToDictionary throws on a repeated name, so each line indicator name must appear only
            // once.
            var lines = view.Indicators.OfType<LineIndicator>().ToDictionary(i => i.Name);
            Assert.Equal(new[] { "Скорость", "Сеть" }, lines.Keys);
            Assert.Equal(new[] { (t0.AddMinutes(1), 12.0), (t0.AddMinutes(2), 40.0) }, lines["Скорость"].Values.Select(v => (v.Time, v.Value)));
            // Power values come out divided by 1000: 12500 gives 12.5 and 24000 gives 24.0.
            Assert.Equal(new[] { 12.5, 24.0 }, lines["Сеть"].Values.Select(v => v.Value));
        }

        [Fact]
        public void TrackSegmentReportGivesTheTripsBetweenTwoPoints()
        {
            var t0 = new DateTime(2024, 3, 1, 10, 0, 0);
            // Supplies an equipment repository that answers defaults and a geocoder whose
            // ReverseGeocoding returns a fixed address.
            var aggregate = Fake<IReportHandlerAggregateService>(m =>
                m == "get_EquipmentRepository" ? Fake<IEquipmentRepository>() :
                m == "get_Geocoder" ? (object)Fake<IGeocoder>(g => g == nameof(IGeocoder.ReverseGeocoding) ? "адрес" : null) : null);
            var parameters = new TrackSegmentReportParameters
            {
                EquipmentId = 1,
                // (time, speed, mileage): stand, move 10 minutes over 3.5 km, stand
                Points = new List<(DateTime, double, double)>
                {
                    (t0, 0, 0), (t0.AddMinutes(5), 40, 1.2), (t0.AddMinutes(10), 50, 2.0), (t0.AddMinutes(15), 0, 0.3), (t0.AddMinutes(30), 0, 0)
                }
            };

            var data = (TrackSegmentReportData)new TrackSegmentReportHandler(aggregate).Execute(parameters);

            // The period spans the first to the last point, minutes 0 to 30.
            Assert.Equal((t0, t0.AddMinutes(30)), (data.From, data.Till));
            // Start is the first point with speed, at minute 5. Stop is the first stand after it,
            // at minute 15, which gives the 10 minutes of MoveTime.
            Assert.Equal((t0.AddMinutes(5), t0.AddMinutes(15)), (data.Start.Value, data.Stop.Value));
            Assert.Equal(TimeSpan.FromMinutes(10), data.MoveTime);
            // The per-point values sum to 1.2 + 2.0 + 0.3 = 3.5. The check allows 6 decimals
            // because the double sum is not exact.
            Assert.Equal(3.5, data.Mileage, 6);
            // InitialLocation is the address the geocoder returns.
            Assert.Equal("адрес", data.InitialLocation);
        }
    }
}
