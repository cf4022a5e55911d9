// Stand-in for the Dalrilin telematics server (not served by any registry): the framing of Data/Network/Connection.cs
// (byte 3, int32 length, protobuf-net payload, CRC-16) with the client's own DTOs; every answer is computed from the dalrilin database.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dalrilin.Data.Network.DTO;
using Npgsql;
using ProtoBuf;

namespace Dalrilin.Server.Stub {
    /// <summary>
    /// Accepts TCP clients on loopback, one background thread each, and reads framed requests,
    /// answering on the same connection. A sign-in checked against a database role and
    /// server_sign_in sets the session's Sid and adds it to the shared Sessions list. Other
    /// requests are ignored until then. A frame that cannot be deserialized is skipped, while a
    /// framing or CRC error closes the connection. A separate background thread polls the database
    /// about once a second for sensor rows written since its previous snapshot, and pushes each one
    /// as an event to the signed-in sessions of that row's account. Writes to a session are
    /// serialized by its WriteLock.
    /// </summary>
    internal class ClientSession {
        public NetworkStream Stream;
        public Guid Sid;
        public int AccountId;
        public readonly object WriteLock = new object();
    }

    internal static class Program {
        // Database connection: -c "<connection string>" or DALRILIN_DB, else role dalrilin_server with the password stubs/database/create.sh sets
        // (DALRILIN_SERVER_PASSWORD, default dalrilin_server); port: -p N or a bare number (default 7011).
        private static string _db = Environment.GetEnvironmentVariable("DALRILIN_DB") ?? "Host=127.0.0.1;Database=dalrilin;Username=dalrilin_server;Password=" +
                                    (Environment.GetEnvironmentVariable("DALRILIN_SERVER_PASSWORD") ?? "dalrilin_server");
        private static readonly List<ClientSession> Sessions = new List<ClientSession>();

        private static int Main(string[] args) {
            int port = 7011;
            for (int i = 0; i < args.Length; i++) {
                if ((args[i] == "-p" || args[i] == "--port") && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if ((args[i] == "-c" || args[i] == "--db") && i + 1 < args.Length) _db = args[++i];
                else if (int.TryParse(args[i], out var p)) port = p;
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Log($"listening on 127.0.0.1:{port}");
            new Thread(PollEvents) { IsBackground = true }.Start();
            while (true) {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Log(string text) => Console.WriteLine($"{DateTime.Now:HH:mm:ss} {text}");

        private static void Serve(TcpClient client) {
            client.NoDelay = true;
            var s = new ClientSession { Stream = client.GetStream() };
            try {
                while (true) {
                    var request = Read(s.Stream);
                    if (request != null) Handle(s, request);
                }
            }
            catch (EndOfStreamException) { }
            catch (Exception ex) { Log($"connection closed: {ex.Message}"); }
            finally {
                lock (Sessions) Sessions.Remove(s);
                client.Close();
                if (s.Sid != Guid.Empty) {
                    try { Rows(null, "SELECT server_close_session(@s)", d => 0, ("s", s.Sid)); } catch (Exception ex) { Log(ex.Message); }
                    Log($"session {s.Sid} closed");
                }
            }
        }

        private static void Handle(ClientSession s, RequestProto request) {
            if (request is AuthRequestProto auth) {
                Authenticate(s, auth);
                return;
            }
            if (s.Sid == Guid.Empty) return;
            switch (request) {
                case LiveDataRequestProto _:
                    Send(s, LiveData(s));
                    break;
                case SetCountersRequestProto c:
                    Rows(null, "SELECT server_set_counters(@s, @e, @m, @h)", d => 0, ("s", s.Sid), ("e", c.EquipmentId), ("m", c.Mileage), ("h", c.EngineHours));
                    Log($"session {s.Sid}: counters of {c.EquipmentId} set to {c.Mileage} km, {c.EngineHours} h");
                    break;
                case SetUserPropertiesRequestProto p:
                    Rows(null, "SELECT server_set_user_properties(@s, @p)", d => 0, ("s", s.Sid), ("p", (object)p.Properties ?? DBNull.Value));
                    Log($"session {s.Sid}: user properties stored");
                    break;
            }
        }

        // Password check: the client's own next step is a PostgreSQL login as "{accountId}_{login}", so try exactly that;
        // server_sign_in then checks the stored hash, writes the session row and builds the Session JSON.
        private static void Authenticate(ClientSession s, AuthRequestProto auth) {
            string json = null;
            Guid sid = Guid.Empty;
            var account = Rows(null, "SELECT account_id FROM users WHERE login = @l", d => d.GetInt32(0), ("l", auth.UserName ?? ""))?.FirstOrDefault() ?? 0;
            if (account != 0) {
                var role = new NpgsqlConnectionStringBuilder(_db) { Username = $"{account}_{auth.UserName}", Password = auth.Password ?? "", Pooling = false };
                try {
                    using (var c = new NpgsqlConnection(role.ConnectionString)) c.Open();
                    Rows(null, "SELECT j, (j::json->>'sid')::uuid FROM server_sign_in(@l, @p) j WHERE j IS NOT NULL", d => {
                        json = d.GetString(0);
                        sid = d.GetGuid(1);
                        return 0;
                    }, ("l", auth.UserName), ("p", auth.Password ?? ""));
                }
                catch (PostgresException ex) { Log($"sign-in of {auth.UserName}: {ex.SqlState} {ex.MessageText}"); }
            }
            if (json == null) {
                Log($"sign-in of '{auth.UserName}' refused");
                Send(s, new ErrorResponseProto { StatusCode = StatusCode.Unauthorized });
                return;
            }
            s.Sid = sid;
            s.AccountId = account;
            lock (Sessions) Sessions.Add(s);
            Log($"session {sid}: {auth.UserName} (account {account}, {auth.ProductVersion}, {auth.OsVersion})");
            Send(s, new AuthResponseProto { SessionData = json });
        }

        private static LiveDataResponseProto LiveData(ClientSession s) {
            var equipment = Rows(null, @"SELECT equipment_id, extract(epoch FROM access_time)::int, extract(epoch FROM record_time)::int,
                extract(epoch FROM last_position_time)::int, extract(epoch FROM position_time)::int, lon, lat, speed, course, satellites, mileage, engine_hours
                FROM server_equipment_data(@s) ORDER BY equipment_id", d => new EquipmentDataProto {
                EquipmentId = d.GetInt64(0), AccessTime = N<int>(d, 1), RecordTime = N<int>(d, 2), LastPositionTime = N<int>(d, 3), PositionTime = N<int>(d, 4),
                Position = d.IsDBNull(5) ? null : new PositionProto { Longitude = d.GetDouble(5), Latitude = d.GetDouble(6) },
                Speed = N<float>(d, 7) ?? 0, Course = N<short>(d, 8) ?? 0, SatCount = (byte)(N<short>(d, 9) ?? 0),
                Mileage = N<double>(d, 10) ?? 0, EngineHours = N<double>(d, 11) ?? 0
            }, ("s", s.Sid));
            var drivers = Rows(null, "SELECT driver_id, equipment_id, last_equipment_id, extract(epoch FROM linked_time)::int FROM server_driver_data(@s)",
                d => new DriverDataProto { DriverId = d.GetInt64(0), EquipmentId = N<long>(d, 1), LastEquipmentId = N<long>(d, 2), LinkedTime = N<int>(d, 3) }, ("s", s.Sid));
            var trailers = Rows(null, @"SELECT t.trailer_id, CASE WHEN b.end_time IS NULL THEN b.equipment_id END, b.equipment_id, extract(epoch FROM b.begin_time)::int
                FROM trailers t LEFT JOIN LATERAL (SELECT * FROM trailer_bindings x WHERE x.trailer_id = t.trailer_id ORDER BY x.begin_time DESC LIMIT 1) b ON true
                WHERE t.account_id = @a", d => new TrailerDataProto { TrailerId = d.GetInt64(0), EquipmentId = N<long>(d, 1), LastEquipmentId = N<long>(d, 2), LinkedTime = N<int>(d, 3) },
                ("a", s.AccountId));
            return new LiveDataResponseProto { EquipmentData = equipment, DriverData = drivers, TrailerData = trailers };
        }

        // New sensor readings are the rows written by transactions that the previous poll's snapshot did not see
        // (xmin >= its xmax or in its in-progress list), whatever their record_time.
        private const string Readings = "SELECT e.account_id, equipment_id, extract(epoch FROM record_time)::int, {0} FROM {1} v JOIN equipment e USING (equipment_id) " +
                                        "WHERE v.xmin::text::bigint >= @x OR v.xmin::text::bigint = ANY(@xip)";
        private static readonly string EventsSql = string.Join(" UNION ALL ", new[] {
            ("0, channel, value::int::float8, NULL::float8", "digital_inputs"), ("1, address, value::float8, NULL::float8", "adc_values"),
            ("2, address, value::float8, temperature::float8", "lls_values"), ("3, 0, supply_voltage::float8, battery_voltage::float8", "power_supply"),
            ("4, number, value, NULL::float8", "temperatures")
        }.Select(t => string.Format(Readings, t.Item1, t.Item2))) + " ORDER BY 3";

        private static void PollEvents() {
            long xmax = 0;
            long[] xip = null;
            string error = null;
            while (true) {
                try {
                    var events = new List<(int Account, ResponseProto Proto)>();
                    using (var c = Open())
                    using (var tx = c.BeginTransaction(IsolationLevel.RepeatableRead)) {
                        if (xip != null) events = Rows(c, EventsSql, d => (d.GetInt32(0), Event(d)), ("x", xmax), ("xip", xip)) ?? events;
                        Rows(c, "SELECT pg_snapshot_xmax(s)::text::bigint % 4294967296, ARRAY(SELECT x::text::bigint % 4294967296 FROM pg_snapshot_xip(s) x) FROM pg_current_snapshot() s",
                            d => { xmax = d.GetInt64(0); xip = d.GetFieldValue<long[]>(1); return 0; });
                        tx.Commit();
                    }
                    ClientSession[] sessions;
                    lock (Sessions) sessions = Sessions.ToArray();
                    foreach (var e in events)
                        foreach (var s in sessions.Where(x => x.AccountId == e.Account)) {
                            try { Send(s, e.Proto); } catch (Exception ex) { Log($"session {s.Sid}: {ex.Message}"); }
                        }
                    error = null;
                }
                catch (Exception ex) {
                    if (ex.Message != error) Log($"event poll: {error = ex.Message}");
                }
                Thread.Sleep(1000);
            }
        }

        private static ResponseProto Event(NpgsqlDataReader d) {
            int time = d.GetInt32(2);
            long eq = d.GetInt64(1);
            byte number = (byte)d.GetInt32(4);
            double value = d.GetDouble(5);
            double? extra = N<double>(d, 6);
            switch (d.GetInt32(3)) {
                case 0: return new DigitalEventProto { Time = time, EquipmentId = eq, Number = number, Value = value != 0 };
                case 1: return new AnalogEventProto { Time = time, EquipmentId = eq, Number = number, Value = (ushort)value };
                case 2: return new LevelEventProto { Time = time, EquipmentId = eq, Number = number, Value = (ushort)value, Temperature = extra.HasValue ? (byte)(sbyte)extra.Value : (byte)255 };
                case 3: return new PowerSupplyEventProto { Time = time, EquipmentId = eq, SupplyVoltage = (ushort)value, BatteryVoltage = (ushort?)extra };
                default: return new TemperatureEventProto { Time = time, EquipmentId = eq, Number = number, Value = (float)value };
            }
        }

        private static NpgsqlConnection Open() {
            var c = new NpgsqlConnection(_db);
            c.Open();
            return c;
        }

        private static T? N<T>(NpgsqlDataReader d, int i) where T : struct => d.IsDBNull(i) ? (T?)null : d.GetFieldValue<T>(i);

        // Runs the query on c (or on a connection of its own) and maps every row; an empty result is null, as protobuf-net reads an absent list.
        private static List<T> Rows<T>(NpgsqlConnection c, string sql, Func<NpgsqlDataReader, T> map, params (string Name, object Value)[] parameters) {
            var own = c == null ? Open() : null;
            try {
                using (var cmd = new NpgsqlCommand(sql, c ?? own)) {
                    foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Name, p.Value);
                    var list = new List<T>();
                    using (var d = cmd.ExecuteReader())
                        while (d.Read()) list.Add(map(d));
                    return list.Count == 0 ? null : list;
                }
            }
            finally { own?.Dispose(); }
        }

        private static RequestProto Read(Stream stream) {
            if (ReadExact(stream, 1)[0] != 3) throw new InvalidDataException("unknown protocol version");
            int length = BitConverter.ToInt32(ReadExact(stream, 4), 0);
            if (length < 0 || length > 1 << 24) throw new InvalidDataException($"bad length {length}");
            var data = ReadExact(stream, length);
            if (BitConverter.ToInt16(ReadExact(stream, 2), 0) != Crc16(data)) throw new InvalidDataException("CRC mismatch");
            try {
                using (var ms = new MemoryStream(data)) return Serializer.Deserialize<RequestProto>(ms);
            }
            catch (Exception ex) {
                Log($"undeserializable frame skipped: {ex.Message}");
                return null;
            }
        }

        private static byte[] ReadExact(Stream stream, int count) {
            var buffer = new byte[count];
            for (int offset = 0; offset < count;) {
                int n = stream.Read(buffer, offset, count - offset);
                if (n == 0) throw new EndOfStreamException();
                offset += n;
            }
            return buffer;
        }

        private static void Send(ClientSession s, ResponseProto proto) {
            byte[] data;
            using (var ms = new MemoryStream()) {
                Serializer.Serialize(ms, proto);
                data = ms.ToArray();
            }
            var frame = new List<byte> { 3 };
            frame.AddRange(BitConverter.GetBytes(data.Length));
            frame.AddRange(data);
            frame.AddRange(BitConverter.GetBytes(Crc16(data)));
            lock (s.WriteLock) s.Stream.Write(frame.ToArray(), 0, frame.Count);
        }

        // CRC-16/ARC as Connection.GetCRC16 computes it (polynomial 0xA001 reflected, preset 0).
        private static short Crc16(byte[] data) {
            int crc = 0;
            foreach (var b in data) {
                crc ^= b;
                for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return (short)crc;
        }
    }
}
