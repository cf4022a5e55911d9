using System;
using System.Linq;
using System.Net;
using System.Threading;
using Dalrilin.Data.Network;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.EventBus;
using Dalrilin.Exceptions;
using Dalrilin.GIS;
using Dalrilin.GIS.OSM.Routing;
using Dalrilin.GIS.Tools;
using Newtonsoft.Json;
using Xunit;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The client's own Connection against the telematics server stand-in (127.0.0.1:7011), and the OSRM router
    /// against the map services stand-in.
    /// </summary>
    public class ServerTests
    {
        private static readonly IPEndPoint Server = new IPEndPoint(IPAddress.Loopback, 7011);
        private readonly TestUser _user = new TestUser();
        private readonly EventAggregator _eventAggregator = new EventAggregator();

        private Connection SignIn(string password = null)
        {
            var connection = new Connection(_eventAggregator);
            connection.Connect(Server, _user.Login, password ?? _user.Password);
            return connection;
        }

        /// <summary>Waits for the first payload of the type that the predicate accepts.</summary>
        private T Await<T>(Func<T, bool> predicate, Action start = null)
        {
            var found = default(T);
            using (var arrived = new ManualResetEventSlim())
            {
                var subscription = _eventAggregator.Subscribe<T>(p =>
                {
                    if (!arrived.IsSet && predicate(p)) { found = p; arrived.Set(); }
                });
                start?.Invoke();
                var ok = arrived.Wait(TimeSpan.FromSeconds(20));
                _eventAggregator.UnSubscribe(subscription);
                Assert.True(ok, "nothing arrived: " + typeof(T).Name);
            }
            return found;
        }

        [Fact]
        public void SignInGivesTheAccountsSessionAndAWrongPasswordIsRefused()
        {
            var connection = SignIn();
            try
            {
                Assert.True(connection.Connected);
                Assert.NotNull(connection.Session.SessionId);
                Assert.Equal((_user.AccountId, _user.Login), (connection.Session.Account.Id, connection.Session.User.Login));
            }
            finally
            {
                connection.Disconnect();
            }

            var refused = Assert.Throws<ServerException>(() => SignIn("wrong"));
            Assert.Equal(StatusCode.Unauthorized, refused.Code);
        }

        [Fact]
        public void LiveDataCarriesTheLastPositionAndNewReadingsArriveAsEvents()
        {
            var id = long.Parse(TestDatabase.Admin(
                $"INSERT INTO equipment (account_id, equipment_name) VALUES ({_user.AccountId}, 'КАМАЗ') RETURNING equipment_id"));
            TestDatabase.Admin($"INSERT INTO positions (equipment_id, record_time, lon, lat, speed) VALUES ({id}, now() - interval '1 minute', 37.61, 55.76, 42)");
            Connection connection = null;
            try
            {
                var live = Await<LiveDataResponseProto>(p => p.EquipmentData?.Any(e => e.EquipmentId == id) == true, () => connection = SignIn());
                var data = live.EquipmentData.Single(e => e.EquipmentId == id);
                Assert.Equal((37.61, 55.76, 42f), (data.Position.Longitude, data.Position.Latitude, data.Speed));

                var digital = Await<DigitalEventProto>(e => e.EquipmentId == id,
                    () => TestDatabase.Admin($"INSERT INTO digital_inputs (equipment_id, channel, record_time, value) VALUES ({id}, 3, now(), true)"));
                Assert.Equal((3, true), (digital.Number, digital.Value));
                Assert.InRange(DateTimeOffset.FromUnixTimeSeconds(digital.Time).UtcDateTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            }
            finally
            {
                connection?.Disconnect();
            }
        }

        [Fact]
        public void UserPropertiesSurviveIntoTheNextSession()
        {
            var properties = new UserProperties();
            properties.VisibleGeofences.Add(17);
            properties.EquipmentVisualization.BlurInactive = true;
            var connection = SignIn();
            connection.Request(new SetUserPropertiesRequestProto { Properties = JsonConvert.SerializeObject(properties) });
            // The server stores them asynchronously.
            for (var i = 0; i < 50 && !TestDatabase.Admin($"SELECT properties::text FROM users WHERE login = '{_user.Login}'").Contains("17"); i++)
                Thread.Sleep(100);
            connection.Disconnect();

            connection = SignIn();
            try
            {
                Assert.Equal(new long[] { 17 }, connection.Session.User.Properties.VisibleGeofences);
                Assert.True(connection.Session.User.Properties.EquipmentVisualization.BlurInactive);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        // The route joins the waypoints; its length is the sum of the legs.
        [Fact]
        public void RouterGivesTheRouteThroughTheWaypoints()
        {
            if (Environment.GetEnvironmentVariable("DALRILIN_MAP_SERVICES") == null)
                Environment.SetEnvironmentVariable("DALRILIN_MAP_SERVICES", "http://127.0.0.1:7080");
            var points = new[] { new IPoint(37.60, 55.75), new IPoint(37.65, 55.76), new IPoint(37.70, 55.74) };

            var route = new OSRMRouter(new NoProxy()).GetRoute(points);

            Assert.NotNull(route);
            var legs = Ruler.Measure(points[0], points[1]) + Ruler.Measure(points[1], points[2]);
            Assert.InRange(route.Distance, legs * 0.99, legs * 1.01);
            Assert.True(route.Duration > TimeSpan.Zero);
            Assert.Equal(points.Select(p => (p.X, p.Y)), route.Geometry.Coordinates.Select(c => (Math.Round(c.X, 5), Math.Round(c.Y, 5))));
            Assert.Null(new OSRMRouter(new NoProxy()).GetRoute(points.Take(1)));
        }

        private sealed class NoProxy : IProxyProvider
        {
            public IWebProxy Proxy => null;
        }

        private class Ruler : DistanceTool
        {
            public static double Measure(IPoint a, IPoint b) => Length(a, b);
        }
    }
}
