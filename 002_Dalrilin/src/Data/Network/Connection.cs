/*
 * Keeps one authenticated TCP session to a server. Connect opens the socket, authenticates within
 * a timeout, and then starts a background receive loop and a periodic live-data timer. Every
 * message is framed as a version byte, a 4-byte length, a protobuf payload and a CRC-16. Received
 * messages go to the event aggregator by their runtime type. If the loop ends while Session is
 * still set, a one-shot timer retries Connect until it succeeds.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using Newtonsoft.Json;
using ProtoBuf;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Model;
using Dalrilin.Exceptions;
using NLog;
using Dalrilin.EventBus;
using Timer = System.Threading.Timer;

namespace Dalrilin.Data.Network {
    public class Connection {
        private readonly IEventAggregator _eventAggregator;

        private readonly string _productVersion = System.Windows.Forms.Application.ProductVersion;
        private IPEndPoint _serverEndPoint;
        private readonly string _osVersion;
        private string _userName;
        private string _password;
        private TcpClient _tcpClient;
        private NetworkStream _stream;
        private BackgroundWorker _bwReceiver;
        private Timer _reconnectTimer;
        private Timer _updateTimer;
        private ushort _updateInterval = 5000;
        /// <summary>
        /// Delay in milliseconds before each reconnect attempt. The ushort type caps it and
        /// UpdateInterval at 65535 ms. The timer is one-shot, so it is re-armed after each failed
        /// attempt.
        /// </summary>
        public ushort ReconnectInterval { get; set; } = 60000;
        private const int AuthenticationTimeoutMs = 10000;

        #region ConnectedChanged
        private bool _connected;

        /// <summary>
        /// Set by a successful authentication and cleared by Disconnect. While it is set, the
        /// public Connect does nothing, and the receive-completion handler schedules a reconnect.
        /// </summary>
        public Session Session { get; private set; }
        public ushort UpdateInterval {
            get => _updateInterval;
            set {
                // Values below one second are raised to 1000, so setting 500 gives a 1000 ms
                // period.
                if (value < 1000) {
                    value = 1000;
                }
                _updateInterval = value;
                // Restarts the timer with a due time of 0, so a live-data request goes out at
                // once. UpdateData skips it while disconnected.
                _updateTimer.Change(0, UpdateInterval);
            }
        }

        public bool Connected {
            get => _connected;
            set {
                if (value == _connected) {
                    return;
                }
                _connected = value;
                OnConnectedChanged(EventArgs.Empty);
            }
            
        }

        public event EventHandler ConnectedChanged;

        private void OnConnectedChanged(EventArgs e) {
            ConnectedChanged?.Invoke(this, e);
        }
        #endregion
        public event EventHandler SendData;
        private void OnSendData(EventArgs e) {
            SendData?.Invoke(this, e);
        }

        public event EventHandler ReceiveData;
        private void OnReceiveData(EventArgs e) {
            ReceiveData?.Invoke(this, e);
        }


        public Connection(IEventAggregator eventAggregator) {
            _eventAggregator = eventAggregator;
            try {
                using (var os = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem")) {
                    _osVersion = os.Get().OfType<ManagementObject>().Select(o => (o.GetPropertyValue("Caption") ?? String.Empty).ToString() + (o.GetPropertyValue("CSDVersion") ?? String.Empty)).FirstOrDefault() ?? String.Empty;
                }
            }
            catch (Exception) {
                _osVersion = String.Empty;
            }

            _bwReceiver = new BackgroundWorker {WorkerSupportsCancellation = true};
            _bwReceiver.DoWork += Receive;
            _bwReceiver.RunWorkerCompleted += _bwReceiver_RunWorkerCompleted;

            _reconnectTimer = new Timer(TryToReconnect, null, Timeout.Infinite, Timeout.Infinite);

            _updateTimer = new Timer(UpdateData, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Written as the first byte of every outgoing frame. Incoming frames are accepted only
        /// when this byte is 3.
        /// </summary>
        private const byte Version = (byte)3;

        public void Connect(IPEndPoint serverEndPoint, string user, string password) {
            // A set Session means the connection is open or waiting to reconnect, so calls with
            // new credentials are ignored until Disconnect.
            if (Session != null) {
                return;
            }
            _serverEndPoint = serverEndPoint;
            _userName = user;
            _password = password;
            Connect();
        }

        public void Disconnect() {
            // Clearing Session first keeps _bwReceiver_RunWorkerCompleted from arming the
            // reconnect timer when the closed stream ends the loop.
            Session = null;
            _reconnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _bwReceiver.CancelAsync();
            try {
                _stream?.Close();
                _tcpClient?.Close();
            }
            catch (Exception ex) {
                _logger.Error(ex, "Ошибка при закрытии соединения.");
            }
            _stream = null;
            _tcpClient = null;
            Connected = false;
        }

        /// <summary>
        /// Keeps whole frames from interleaving, since Request runs from callers, the update timer
        /// thread and the authentication thread.
        /// </summary>
        private readonly object _writeLock = new object();
        public void Request(RequestProto requestProto, bool initial = false) {
            // The initial flag lets Authentication send before Connected is set. Other requests
            // are dropped silently while disconnected.
            if (!initial && !Connected) {
                return;
            }
            using (var stream = new System.IO.MemoryStream()) {

                // The ProtoInclude tags on RequestProto carry the concrete subtype inside the
                // payload.
                ProtoBuf.Serializer.Serialize(stream, requestProto);
                var data = stream.ToArray();

                // The frame is the version byte, the payload length as 4 bytes in host byte order,
                // the payload, and the payload's CRC-16 as 2 bytes. A 10-byte payload becomes a
                // 17-byte frame.
                var writeBuffer = new System.Collections.Generic.List<byte>();
                writeBuffer.Add(Version);
                writeBuffer.AddRange(BitConverter.GetBytes(data.Length));
                writeBuffer.AddRange(data);
                writeBuffer.AddRange(BitConverter.GetBytes(GetCRC16(data)));

                lock (_writeLock) {
                    _stream?.Write(writeBuffer.ToArray(), 0, writeBuffer.Count);
                }
                OnSendData(EventArgs.Empty);
            }
        }

        private void Connect() {
            _tcpClient = new TcpClient { NoDelay = true };
            try {
                _tcpClient.Connect(_serverEndPoint);
            }
            catch {
                _tcpClient.Close();
                throw;
            }
            _stream = _tcpClient.GetStream();


            IAsyncResult asyncResult = null;
            // Authentication runs on a thread-pool thread, so this thread can bound the blocking
            // handshake with AuthenticationTimeoutMs.
            var authentication = new Func<Session>(Authentication);
            
            try {
                asyncResult = authentication.BeginInvoke(null, null);

                if (!asyncResult.AsyncWaitHandle.WaitOne(AuthenticationTimeoutMs, false)) {
                    throw new AuthenticationException("Превышено время ожидания аутентификации");
                }
                
                var session = authentication.EndInvoke(asyncResult);
                Session = session;
                Connected = true;
                // An earlier worker may still be finishing after its stream closed. RunWorkerAsync
                // throws on a busy worker, so a fresh one replaces it.
                if (_bwReceiver.IsBusy) {
                    _bwReceiver = new BackgroundWorker {WorkerSupportsCancellation = true};
                    _bwReceiver.DoWork += Receive;
                    _bwReceiver.RunWorkerCompleted += _bwReceiver_RunWorkerCompleted;
                }
                // Started only after Authentication has read the first reply, so the handshake and
                // the loop never read the stream at once.
                _bwReceiver.RunWorkerAsync();
                _updateTimer.Change(0, UpdateInterval);
            }
            catch {
                // This runs before finally, so closing here makes a read still blocked in
                // Authentication fail, and the EndInvoke below can return.
                _stream.Close();
                _tcpClient.Close();
                throw;
            }
            finally {
                if (asyncResult != null) {
                    try {
                        if (!asyncResult.IsCompleted) {
                            authentication.EndInvoke(asyncResult);
                        }
                    }
                    catch { }
                    asyncResult.AsyncWaitHandle.Close();
                }
            }
        }

        /// <summary>
        /// Sends the OS version, product version and credentials, then reads exactly one frame and
        /// turns it into a Session.
        /// </summary>
        private Session Authentication() {
            var authRequest = new AuthRequestProto {
                OsVersion = _osVersion,
                ProductVersion = _productVersion,
                UserName = _userName,
                Password = _password
            };
            Request(authRequest, true);

            byte version = GetBytes(_stream, 1)[0];
            if (version == (byte)3) {
                int length = BitConverter.ToInt32(GetBytes(_stream, 4), 0);
                byte[] data = GetBytes(_stream, length);

                short controlledCRC16 = BitConverter.ToInt16(GetBytes(_stream, 2), 0);
                var calculatedCRC16 = GetCRC16(data);
                if (calculatedCRC16 == controlledCRC16) {
                    using (var stream = new System.IO.MemoryStream(data)) {
                        var responseProto = ProtoBuf.Serializer.Deserialize<ResponseProto>(stream);
                        switch (responseProto) {
                            case AuthResponseProto proto:
                                return JsonConvert.DeserializeObject<Session>(proto.SessionData);
                            case ErrorResponseProto error:
                                // A server rejection carries its status code.
                                // bwConnector_RunWorkerCompleted retries after this exception type
                                // without logging it.
                                throw new ServerException(error.StatusCode);
                            default:
                                throw new AuthenticationException($"Тип первого пакета: {responseProto.GetType()}");
                        }
                    }
                }
                throw new AuthenticationException("Контрольная информация принятого пакета не совпала с вычисленной");
            }
            throw new AuthenticationException($"Неизвестная версия протокола: {version}");
        }

        private static NLog.Logger _logger = LogManager.GetLogger("DALRILIN");
        /// <summary>
        /// Reads frames until the client disconnects or cancellation is requested. A bad CRC or an
        /// unknown version returns quietly. Exceptions from GetBytes end the worker with e.Error
        /// set. Either way the completed handler tears down and may reconnect. A frame that fails
        /// to deserialize or publish is skipped.
        /// </summary>
        private void Receive(object sender, DoWorkEventArgs e) {
            while (_tcpClient != null && _tcpClient.Connected && !((BackgroundWorker) sender).CancellationPending) {

                byte version = GetBytes(_stream, 1)[0];
                if (version == (byte)3) {

                    int length = BitConverter.ToInt32(GetBytes(_stream, 4), 0);
                    byte[] data = GetBytes(_stream, length);

                    short controlledCRC16 = BitConverter.ToInt16(GetBytes(_stream, 2), 0);
                    var calculatedCRC16 = GetCRC16(data);
                    if (calculatedCRC16 == controlledCRC16) {

                        using (var stream = new System.IO.MemoryStream(data)) {
                            try {
                                var responseProto = ProtoBuf.Serializer.Deserialize<ResponseProto>(stream);
                                // The dynamic cast makes Publish bind to the runtime subtype, such
                                // as LiveDataResponseProto, rather than to ResponseProto.
                                _eventAggregator.Publish((dynamic)responseProto);
                            }
                            catch (Exception) {
                                continue;
                            }
                        }
                    }
                    else {
                        _logger.Error("Контрольная информация принятого пакета не совпала с вычисленной");
                        return;
                    }
                }
                else {
                    _logger.Error("Неизвестная версия протокола: {0}", version);
                    return;
                }
            }
        }

        private void _bwReceiver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Ignores completion of a worker that Connect has already replaced, so that worker
            // cannot close the newer connection.
            if (sender != _bwReceiver) {
                return;
            }
            Connected = false;
            // A null Session means Disconnect caused the stop, so the resulting read error is not
            // logged.
            if (e.Error != null && Session != null) {
                _logger.Error(e.Error, "Ошибка при приёме данных.");
            }
            try {
                _stream?.Close();
                _tcpClient?.Close();
            }
            catch (Exception ex) {
                _logger.Error(ex, "Ошибка при закрытии соединения.");
            }
            _stream = null;
            _tcpClient = null;
            if (Session != null) {
                _logger.Info("Запуск таймера восстановления соединения");
                _reconnectTimer.Change(ReconnectInterval, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Exceptions are caught and logged, because an unhandled one
        /// there would end the process.
        /// </summary>
        private void UpdateData(object state) {
            try {
                if (Connected) {
                    Request(new LiveDataRequestProto());
                }
            }
            catch (Exception ex) {
                _logger.Error(ex, "Ошибка при попытке запроса.");
            }
        }

        private void TryToReconnect(object state) {
            var bwConnector = new BackgroundWorker();
            bwConnector.DoWork += bwConnector_DoWork;
            bwConnector.RunWorkerCompleted += bwConnector_RunWorkerCompleted;
            bwConnector.RunWorkerAsync();
        }

        private void bwConnector_DoWork(object sender, DoWorkEventArgs e) {
            Connect();
        }

        private void bwConnector_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Error != null) {
                if (!(e.Error is ServerException)) {
                    _logger.Error(e.Error, "Ошибка при попытке восстановления соединения.");
                }
                // Re-arms the one-shot timer after any failure, including server rejections that
                // are not logged, so attempts repeat every ReconnectInterval.
                _reconnectTimer.Change(ReconnectInterval, Timeout.Infinite);
            }
            else {
                _logger.Info("Соединение успешно восстановленно");
                _reconnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            var bw = sender as BackgroundWorker;
            bw?.Dispose();
        }
        
        /// <summary>
        /// This is CRC-16/ARC: reflected polynomial 0xA001, initial value 0, no final XOR. An empty
        /// buffer gives 0.
        /// </summary>
        private static short GetCRC16(byte[] buffer) {
            return GetCRC16(buffer, 0, buffer.Length, 0xA001, 0);
        }

        /// <summary>
        /// Works bit by bit, least-significant first. Each byte is XORed into the low bits, then
        /// shifted right eight times, XORing the polynomial when the dropped bit is 1. The byte
        /// 0x01 ends at 0xC0C1, returned as the short -16191.
        /// </summary>
        private static short GetCRC16(byte[] buffer, int offset, int bufLen, int polynom, int preset) {
            preset &= 0xFFFF;
            polynom &= 0xFFFF;
            int crc = preset;
            for (int i = 0; i < bufLen; i++) {
                int data = (buffer[i + offset] & 0xFF);
                crc ^= data;
                for (int j = 0; j < 8; j++) {
                    if ((crc & 0x0001) != 0) {
                        crc = (crc >> 1) ^ polynom;
                    }
                    else {
                        crc >>= 1;
                    }
                }
            }
            return (short) (crc & 0xFFFF);
        }

        /// <summary>
        /// Caps the chunk buffer regardless of the length read from a frame header.
        /// </summary>
        private const int ReadChunkSize = 81920;

        /// <summary>
        /// Blocks until exactly length bytes arrive, over as many Read calls as needed. A Read that
        /// returns 0 means the peer closed, and it throws DisconnectedException. A length of 200000
        /// uses an 81920-byte chunk and at least three reads.
        /// </summary>
        private byte[] GetBytes(NetworkStream stream, int length) {
            if (length < 0) {
                throw new System.IO.InvalidDataException($"Недопустимая длина пакета: {length}");
            }
            int remainingBytesCount = length;
            byte[] chunk = new byte[Math.Min(length, ReadChunkSize)];
            using (var bytes = new System.IO.MemoryStream(chunk.Length)) {
                do {
                    int readBytesCount = stream.Read(chunk, 0, Math.Min(remainingBytesCount, chunk.Length));
                    if (readBytesCount == 0) {
                        throw new DisconnectedException();
                    }
                    bytes.Write(chunk, 0, readBytesCount);
                    remainingBytesCount -= readBytesCount;
                    OnReceiveData(EventArgs.Empty);
                } while (remainingBytesCount > 0);
                return bytes.ToArray();
            }
        }

    }
}
