/*
 * Checks signing in over Connection and routing through OSRMRouter. xUnit builds a new instance
 * for each fact, so each test has its own TestUser account and its own EventAggregator. SignIn
 * connects as that user and leaves Disconnect to the caller. The reconnect test holds the old
 * receiver's completion in a StartTests.Pump queue until after the second Connect, then drains it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using Dalrilin.Data.Network;
using Dalrilin.Data.Network.DTO;
using Dalrilin.EventBus;
using Dalrilin.Exceptions;
using Dalrilin.GIS;
using Dalrilin.GIS.OSM.Routing;
using Dalrilin.GIS.Tools;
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

        /// <summary>
        /// A null password means the test user's own, so callers pass one only to try a wrong
        /// password.
        /// </summary>
        private Connection SignIn(string password = null)
        {
            var connection = new Connection(_eventAggregator);
            connection.Connect(Server, _user.Login, password ?? _user.Password);
            return connection;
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

            // Connect itself must throw ServerException, so a refused sign-in returns no
            // connection to close.
            var refused = Assert.Throws<ServerException>(() => SignIn("wrong"));
            Assert.Equal(StatusCode.Unauthorized, refused.Code);
        }

        /// <summary>
        /// Disconnect and at once Connect again while the old receiver's completion waits in the queue of the signing-in
        /// thread's context: the new connection gets a receiver of its own, and the old one's completion leaves it open.
        /// </summary>
        [Fact]
        public void ConnectRightAfterDisconnectKeepsTheNewConnectionOpen()
        {
            var saved = SynchronizationContext.Current;
            var pump = new StartTests.Pump();
            // BackgroundWorker posts RunWorkerCompleted to the context that was current when it
            // started. Installing Pump before SignIn therefore queues that completion until
            // pump.Run is called.
            SynchronizationContext.SetSynchronizationContext(pump);
            var connection = SignIn();
            try
            {
                var completed = false;
                // The handler is hooked before Disconnect, so a completion posted at once is still
                // counted.
                AdministrationTests.Field<BackgroundWorker>(connection, "_bwReceiver").RunWorkerCompleted += (s, e) => completed = true;
                connection.Disconnect();
                connection.Connect(Server, _user.Login, _user.Password);
                // Drains the queue every 20 ms for up to 10 s, so the old completion runs while
                // the new connection is already up.
                for (var until = DateTime.Now.AddSeconds(10); !completed && DateTime.Now < until; Thread.Sleep(20)) pump.Run();

                Assert.True(completed, "the old receiver did not complete");
                Assert.True(connection.Connected && connection.Session != null);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
                connection.Disconnect();
            }
        }

        // The route joins the waypoints; its length is the sum of the legs.
        [Fact]
        public void RouterGivesTheRouteThroughTheWaypoints()
        {
            // Sets the map services address only when the environment has none.
            if (Environment.GetEnvironmentVariable("DALRILIN_MAP_SERVICES") == null)
                Environment.SetEnvironmentVariable("DALRILIN_MAP_SERVICES", "http://127.0.0.1:7080");
            var points = new[] { new IPoint(37.60, 55.75), new IPoint(37.65, 55.76), new IPoint(37.70, 55.74) };

            var route = new OSRMRouter(new NoProxy()).GetRoute(points);

            Assert.NotNull(route);
            // Legs totalling 10 000 m allow a route distance from 9 900 to 10 100 m.
            var legs = Ruler.Measure(points[0], points[1]) + Ruler.Measure(points[1], points[2]);
            Assert.InRange(route.Distance, legs * 0.99, legs * 1.01);
            Assert.True(route.Duration > TimeSpan.Zero);
            // After rounding to 5 decimals, the geometry must hold exactly the three waypoints, in
            // order.
            Assert.Equal(points.Select(p => (p.X, p.Y)), route.Geometry.Coordinates.Select(c => (Math.Round(c.X, 5), Math.Round(c.Y, 5))));
            // A single waypoint gives no route: the result is null, not an exception.
            Assert.Null(new OSRMRouter(new NoProxy()).GetRoute(points.Take(1)));
        }

        private sealed class NoProxy : IProxyProvider
        {
            public IWebProxy Proxy => null;
        }

        private class Ruler : DistanceTool
        {
            /// <summary>
            /// Exposes DistanceTool's inherited static Length.
            /// </summary>
            public static double Measure(IPoint a, IPoint b) => Length(a, b);
        }
    }
}
