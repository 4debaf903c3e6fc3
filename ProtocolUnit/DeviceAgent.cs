/*
 * DeviceAgent keeps a link to a box over a gateway, using a background thread that connects,
 * exchanges a hello, picks a box manager from the reported hardware topology and waits for map
 * data. Once connected, the thread keeps status polling going and watches for silence. Incoming
 * packages arrive through the PackageCatcher event and are routed by type: replies clear waiting
 * flags that the thread polls, feed StatusKeeper or MapsKeeper, or fill Config. Public request
 * methods build DataPackage objects and hand them to PackageSender without waiting. Any exception,
 * or 1.5 s without a package, closes the gateway and retries after about 2 s until Disconnect is
 * called.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using log4net;

namespace ProtocolUnit
{
    public class DeviceAgent
    {
        static readonly log4net.ILog log = LogManager.GetLogger(typeof(DeviceAgent));

        /// <summary>
        /// Shared by the catcher and the sender; the worker thread opens it at the start of each
        /// connection attempt and closes it after a failure.
        /// </summary>
        readonly IGateway _connectedGateway;

        PackageCatcher _packageCatcher;
        PackageSender _packageSender;
        StatusKeeper _statusKeeper;
        MapsKeeper _mapsKeeper;

        IBoxManager _boxManager;



        public event Action<BoxStatus> OnConnectionStatusChanged;
        BoxStatus _boxStatus;
        /// <summary>
        /// Every assignment, even of the same value, updates IsConnected, logs and raises
        /// OnConnectionStatusChanged. The worker thread sets Searching again at the start of each
        /// retry, so listeners see repeated transitions.
        /// </summary>
        BoxStatus BoxStatus
        {
            get
            {
                return _boxStatus;
            }
            set
            {
                _boxStatus = value;
                IsConnected = _boxStatus == ProtocolUnit.BoxStatus.Connected;
                log.Info("Box status changed to " + _boxStatus);
                if (OnConnectionStatusChanged != null)
                    OnConnectionStatusChanged(_boxStatus);
            }
        }

        /// <summary>
        /// Set before a hello or program request is sent and cleared by HandleNewHelloPackage; type
        /// 4 packages that arrive while it is false are ignored.
        /// </summary>
        bool _waitingForHelloResponse;

        /// <summary>
        /// Set by SendMaps from any caller thread and consumed by the worker loop, which sends the
        /// map and then clears it.
        /// </summary>
        volatile bool _sendMapsRequest;
        bool _disconnectRequest;
        /// <summary>
        /// Refreshed by every received package and read by the watchdog in ThreadLoop. The hello
        /// reply has always set it by the time the watchdog first runs, because SayHello throws
        /// unless that reply arrives.
        /// </summary>
        DateTime _lastPackageDateTime;
        Thread _thread;
        /// <summary>
        /// Raised by AssignBoxManager and cleared only when a type 33 map data package arrives.
        /// </summary>
        bool _waitingForMapsReadResponse;

        public Model.BoxConfig Config;

        public event Action<Dictionary<byte, short>> OnGotNewStatus;
        public MapsKeeper MapsKeeper
        {
            get
            {
                return _mapsKeeper;
            }
        }

        void _statusKeeper_OnGotNewStatus(Dictionary<byte, short> obj)
        {
            if (OnGotNewStatus != null)
                OnGotNewStatus(obj);
        }

        /// <summary>
        /// Every package, including unknown types, refreshes the watchdog timestamp before being
        /// routed: 1 acknowledgement, 4 hello reply, 33 map data, 97 status frame, 162 throttle
        /// parameters.
        /// </summary>
        void _packageCatcher_OnGotNewPackage(DataPackage recivedPackage)
        {
            _lastPackageDateTime = DateTime.Now;

            switch (recivedPackage.Type)
            {
                case 1:
                    Debug.WriteLine("GOT ACK");
                    GotAck = true;
                    break;
                case 4:
                    HandleNewHelloPackage(recivedPackage);
                    break;

                case 33:
                    _waitingForMapsReadResponse = false;
                    _mapsKeeper.AnalizeNewData(recivedPackage.DataBytes);
                    break;

                case 97:
                    HandleNewStatusPackage(recivedPackage);
                    break;

                case 162:
                    HandleThrottleBlockParamsPackage(recivedPackage);
                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Flag indicating that the device acknowledgement was received
        /// </summary>
        bool _GotAck;
        /// <summary>
        /// The only place in this class that sets it is the type 1 handler, which sets it to true;
        /// a caller waiting for a new acknowledgement has to clear it first.
        /// </summary>
        public bool GotAck
        {
            get { return _GotAck; }
            set { _GotAck = value; }
        }

        /// <summary>
        /// Construction alone starts the worker thread, so connection attempts begin at once.
        /// </summary>
        public DeviceAgent(string comPortName)
        {
            _connectedGateway = new ComportGateway(comPortName); // Upon construction device knows this gateway
            CommonConstructor();
        }

        public DeviceAgent(IGateway connectedGateway)
        {
            this._connectedGateway = connectedGateway;
            CommonConstructor();
        }

        void CommonConstructor()
        {
            BoxStatus = ProtocolUnit.BoxStatus.Disconnected;
            Config = new BoxConfig();
            _disconnectRequest = false;

            // The package handler is attached before the thread starts, so replies to the first
            // hello are routed.
            _packageCatcher = new PackageCatcher(_connectedGateway);
            _packageCatcher.OnGotNewPackage += _packageCatcher_OnGotNewPackage;

            _packageSender = new PackageSender(_connectedGateway);
            _statusKeeper = new StatusKeeper();
            _statusKeeper.OnGotNewStatus += _statusKeeper_OnGotNewStatus;
            _mapsKeeper = new MapsKeeper();

            // As a background thread it does not keep the process alive on exit.
            _thread = new Thread(ThreadLoop);
            _thread.IsBackground = true;
            _thread.Start();
        }

        void ThreadLoop()
        {
            log.Info("Thread started");

            while (!_disconnectRequest)
            {
                try
                {
                    // Each pass of the outer loop is one full connection attempt. The order
                    // matters: hello must succeed before Connected, and AssignBoxManager reads the
                    // hello data.
                    BoxStatus = ProtocolUnit.BoxStatus.Searching;

                    OpenConnection();

                    Thread.Sleep(200);

                    SayHello();

                    BoxStatus = ProtocolUnit.BoxStatus.Connected;

                    AssignBoxManager();
                    // Only one status request is sent here; HandleNewStatusPackage sends the next
                    // one after each last frame, which keeps packages flowing for the watchdog.
                    StartReadingStatus();

                    while (!_disconnectRequest)
                    {
                        var timeSinceLastPackage = DateTime.Now - _lastPackageDateTime;
                        // Silence longer than 1.5 s ends the attempt through the catch below,
                        // except while a debugger is attached.
                        if (timeSinceLastPackage.TotalSeconds > 1.5)
                            if (!Debugger.IsAttached) // Just don't do it when debug
                                throw new TimeoutException("No response in last 1.5 seconds");

                        if (_sendMapsRequest)
                        {
                            // Only map 0 is sent, whatever map the caller had in mind.
                            SendMap(0);
                            _sendMapsRequest = false;
                        }

                        Thread.Sleep(100);
                    }

                }
                catch (Exception ex)
                {
                    // Any failure closes the gateway and drops the box manager. The wait is split
                    // into 20 steps of 100 ms, so a disconnect request ends it within about 100 ms
                    // instead of the full 2 s.
                    log.Warn("Exception " + ex);
                    CloseConnection();
                    _boxManager = null;
                    for (int i = 0; i < 20; i++)
                    {
                        if (_disconnectRequest)
                            break;
                        Thread.Sleep(100);
                    }
                }
            }

            // After this, the helper objects are released, so the agent is not reconnected; a new
            // instance is needed.
            CloseConnection();
            ThreadDestructor();
        }

        void ThreadDestructor()
        {
            BoxStatus = ProtocolUnit.BoxStatus.Disconnected;
            log.Info("Thread stopped");

            _packageCatcher.OnGotNewPackage -= _packageCatcher_OnGotNewPackage;
            _packageCatcher = null;
            _packageSender = null;
            _statusKeeper.OnGotNewStatus -= _statusKeeper_OnGotNewStatus;
            _statusKeeper = null;
            _mapsKeeper = null;
        }

        public void SendMaps()
        {
            _sendMapsRequest = true;
        }

        /// <summary>
        /// Gives the thread up to 2 s (20 × 100 ms) to leave its loops and clean up. If it is still
        /// alive after that, it is aborted and the same cleanup is run from here.
        /// </summary>
        public void Disconnect()
        {
            _disconnectRequest = true;

            for (int i = 0; i < 20; i++)
            {
                if (!_thread.IsAlive) return;
                Thread.Sleep(100);
            }

            _thread.Abort();
            CloseConnection();
            ThreadDestructor();
        }

        void AssignBoxManager()
        {
            // Only topology 1 is handled. Any other value throws, the catch in ThreadLoop handles
            // it, and the whole connection is retried after 2 s.
            byte hardwareTopology = _helloPackage.HardwareTopology;
            switch (hardwareTopology)
            {
                case 1:
                    _boxManager = new PedalBoxManager(this);
                    break;

                default:
                    throw new NotImplementedException("Unknown box hardware topology");
            }

            _waitingForMapsReadResponse = true;

            // The flag is checked before the timeout test, so the reply has 11 sleeps of 100 ms,
            // about 1.1 s, to arrive. When i reaches 11 and the flag is still set, the attempt
            // fails.
            for (int i = 0; i <= 11; i++)
            {
                if (!_waitingForMapsReadResponse)
                    break;

                if (i == 11)
                    throw new TimeoutException("No response to read maps");

                if (_disconnectRequest)
                    throw new TimeoutException("Waiting for read maps aborted");

                Thread.Sleep(100);
            }

        }

        bool _IsConnected;
        public bool IsConnected
        {
            get { return _IsConnected; }
            private set { _IsConnected = value; }
        }


        public event Action<HelloPackage> OnGotHelloPackage;

        /// <summary>
        /// The exception is passed on so that a failed open reaches the retry handling in
        /// ThreadLoop.
        /// </summary>
        void OpenConnection()
        {
            try
            {
                _connectedGateway.Connect();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Errors are logged and swallowed so that cleanup after a failure or disconnect always
        /// continues.
        /// </summary>
        void CloseConnection()
        {
            try
            {
                _connectedGateway.Disconnect();
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        void SayHello()
        {
            // Type 3 with an empty payload.
            DataPackage packageToSend = new DataPackage()
            {
                Type = 3,
                FrameId = 0,
                DataBytes = new byte[0]
            };

            // The flag is raised before sending so that a fast reply is not dropped by
            // HandleNewHelloPackage. The wait that follows uses the same 1.1 s pattern as
            // AssignBoxManager.
            _waitingForHelloResponse = true;
            _packageSender.SendPackage(packageToSend);
            for (int i = 0; i <= 11; i++)
            {
                if (!_waitingForHelloResponse)
                    break;

                if (i == 11)
                    throw new TimeoutException("No response to hello message");

                if (_disconnectRequest)
                    throw new TimeoutException("Waiting for hello message aborted");

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Type 5 carries one program byte. The hello flag is raised, so the next type 4 reply
        /// replaces _helloPackage and raises OnGotHelloPackage, but nothing waits for it here.
        /// </summary>
        public void SetSoftwareProgram(byte progNum)
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 5,
                FrameId = 0,
                DataBytes = new byte[] { progNum }
            };

            _waitingForHelloResponse = true;
            _packageSender.SendPackage(packageToSend);
        }

        HelloPackage _helloPackage;

        /// <summary>
        /// Reads the fixed offsets 0–14, so a payload shorter than 15 bytes throws inside the
        /// handler. BoxId is high byte first: bytes 0x12, 0x34 give 0x12 × 256 + 0x34 = 4660.
        /// </summary>
        void HandleNewHelloPackage(DataPackage recivedPackage)
        {
            if (!_waitingForHelloResponse)
                return;

            _waitingForHelloResponse = false;

            HelloPackage hp = new HelloPackage()
            {
                ProtocolVersion = recivedPackage.DataBytes[0],
                BoxId = (ushort)(recivedPackage.DataBytes[1] * 256 + recivedPackage.DataBytes[2]),
                HardwareTopology = recivedPackage.DataBytes[3],
                SoftwareTopology = recivedPackage.DataBytes[4],
                HardwareVersionHiByte = recivedPackage.DataBytes[5],
                HardwareVersionLoByte = recivedPackage.DataBytes[6],
                SoftwareVersionMajor = recivedPackage.DataBytes[7],
                SoftwareVersionMinor = recivedPackage.DataBytes[8],
                SoftwareVersionRelaseHiByte = recivedPackage.DataBytes[9],
                SoftwareVersionRelaseLoByte = recivedPackage.DataBytes[10],
                ProductionDateHiByte = recivedPackage.DataBytes[11],
                ProductionDateLoByte = recivedPackage.DataBytes[12],
                ProductionDateHour = recivedPackage.DataBytes[13],
                ProductionDateMinute = recivedPackage.DataBytes[14],

            };

            _helloPackage = hp;

            if (OnGotHelloPackage != null)
                OnGotHelloPackage(_helloPackage);
        }

        void StartReadingStatus()
        {
            // Type 96 with the single payload byte 0xFF.
            DataPackage packageToSend = new DataPackage()
            {
                Type = 96,
                FrameId = 0,
                DataBytes = new byte[1],
            };

            packageToSend.DataBytes[0] = 0xFF;
            _packageSender.SendPackage(packageToSend);
        }

        void HandleNewStatusPackage(DataPackage recivedPackage)
        {
            // Status frames are ignored until the handshake has reached Connected.
            if (BoxStatus != ProtocolUnit.BoxStatus.Connected)
                return;

            _statusKeeper.AnalizeNewStatus(recivedPackage);

            // If true then it's a last frame
            if (recivedPackage.FrameId == 0)
                StartReadingStatus();
        }

        public void ReadMap(byte mapId)
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 32,
                FrameId = 0,
                DataBytes = new byte[1],
            };

            packageToSend.DataBytes[0] = mapId;
            _packageSender.SendPackage(packageToSend);
        }

        /// <summary>
        /// Type 34 payload of 129 bytes: the map id, then 8 pedal rows of 16 rpm cells, taking
        /// layer 0 of each cell. For example, pedalPos 1 and rpm 2 land at index 1 + 1 × 16 + 2 =
        /// 19.
        /// </summary>
        public void SendMap(byte mapId)
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 34,
                FrameId = 0,
                DataBytes = new byte[8 * 16 + 1],
            };

            packageToSend.DataBytes[0] = mapId;
            int counter = 1;
            for (byte pedalPos = 0; pedalPos < 8; pedalPos++)
            {
                for (byte rpm = 0; rpm < 16; rpm++)
                {
                    packageToSend.DataBytes[counter] = _mapsKeeper.GetMap(mapId)[pedalPos, rpm, 0];
                    counter++;
                }
            }

            _packageSender.SendPackage(packageToSend);
        }

        /// <summary>
        /// Send TPS request for minimum throttle learning
        /// </summary>
        public void SendNoThrottleLearnRequest()
        {
            // Like the other requests of types 192–196 below, this sends an empty payload and does
            // not wait; any acknowledgement only sets GotAck.
            DataPackage packageToSend = new DataPackage()
            {
                Type = 192,
                FrameId = 0,
                DataBytes = new byte[0],
            };

            _packageSender.SendPackage(packageToSend);
        }

        /// <summary>
        /// Send TPS request for maximum throttle learning
        /// </summary>
        public void SendFullThrottleLearnRequest()
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 193,
                FrameId = 0,
                DataBytes = new byte[0],
            };

            _packageSender.SendPackage(packageToSend);
        }


        public void SendApplyLearningsRequest()
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 194,
                FrameId = 0,
                DataBytes = new byte[0],
            };

            _packageSender.SendPackage(packageToSend);
        }


        public void SendDisabledModeRequest()
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 195,
                FrameId = 0,
                DataBytes = new byte[0],
            };
            _packageSender.SendPackage(packageToSend);
        }
        public void SendEnabledModeRequest()
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 196,
                FrameId = 0,
                DataBytes = new byte[0],
            };

            _packageSender.SendPackage(packageToSend);
        }


        /// <summary>
        /// Builds 41 bytes: the mode, then the first two BitConverter bytes of each of four values,
        /// then four bytes for each of the 8 programs. BitConverter follows machine byte order, so
        /// the low byte comes first on little-endian hosts, which matches the decoder below.
        /// </summary>
        public void SendThrottleBlockParamsRequest(ThrottleBlockConfig throttleBlockConfig)
        {
            var tempStorage = new List<byte>();
            tempStorage.Add(throttleBlockConfig.Mode);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai0NoThrottle)[0]);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai0NoThrottle)[1]);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai0FullThrottle)[0]);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai0FullThrottle)[1]);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai1NoThrottle)[0]);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai1NoThrottle)[1]);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai1FullThrottle)[0]);
            tempStorage.Add(BitConverter.GetBytes(throttleBlockConfig.Ai1FullThrottle)[1]);

            for (int i = 0; i < 8; i++)
            {
                var currentProgEvParams = throttleBlockConfig.ProgramsEvParams[i];
                tempStorage.Add(currentProgEvParams.EvStartKickdownAbove);
                tempStorage.Add(currentProgEvParams.EvStopKickdownBelow);
                tempStorage.Add(currentProgEvParams.EvHardKickdownAbove);
                tempStorage.Add(currentProgEvParams.EvEngineStartLevel);
            }

            DataPackage packageToSend = new DataPackage()
            {
                Type = 160,
                FrameId = 0,
                DataBytes = tempStorage.ToArray(),
            };

            _packageSender.SendPackage(packageToSend);

            // Config is updated as soon as the request is sent, without waiting for the box to
            // confirm.
            Config.ThrottleBlockConfig = throttleBlockConfig;
        }

        /// <summary>
        /// Mirrors the layout written by SendThrottleBlockParamsRequest, with the low byte first:
        /// bytes 0x10, 0x02 give 2 × 256 + 16 = 528. A high byte of 0x80 or more makes the sum
        /// exceed 32767, and Convert.ToInt16 then throws. Frames that arrive before the state is
        /// Connected are ignored.
        /// </summary>
        void HandleThrottleBlockParamsPackage(DataPackage recivedPackage)
        {
            if (BoxStatus != ProtocolUnit.BoxStatus.Connected)
                return;

            Config.ThrottleBlockConfig.Mode = recivedPackage.DataBytes[0];
            int offset = 1;

            Config.ThrottleBlockConfig.Ai0NoThrottle = Convert.ToInt16(recivedPackage.DataBytes[offset + 1] * 256 + recivedPackage.DataBytes[offset]);
            offset += 2;
            Config.ThrottleBlockConfig.Ai0FullThrottle = Convert.ToInt16(recivedPackage.DataBytes[offset + 1] * 256 + recivedPackage.DataBytes[offset]);
            offset += 2;
            Config.ThrottleBlockConfig.Ai1NoThrottle = Convert.ToInt16(recivedPackage.DataBytes[offset + 1] * 256 + recivedPackage.DataBytes[offset]);
            offset += 2;
            Config.ThrottleBlockConfig.Ai1FullThrottle = Convert.ToInt16(recivedPackage.DataBytes[offset + 1] * 256 + recivedPackage.DataBytes[offset]);
            offset += 2;

            for (int i = 0; i < 8; i++)
            {
                var currentProgEvParams = Config.ThrottleBlockConfig.ProgramsEvParams[i];
                currentProgEvParams.EvStartKickdownAbove = recivedPackage.DataBytes[offset];
                offset++;
                currentProgEvParams.EvStopKickdownBelow = recivedPackage.DataBytes[offset];
                offset++;
                currentProgEvParams.EvHardKickdownAbove = recivedPackage.DataBytes[offset];
                offset++;
                currentProgEvParams.EvEngineStartLevel = recivedPackage.DataBytes[offset];
                offset++;
            }
        }

        /// <summary>
        /// Type 161; the box answers with type 162, which the handler above decodes into Config.
        /// </summary>
        public void ReadThrottleParamsRequest()
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 161,
                FrameId = 0,
                DataBytes = new byte[0],
            };

            _packageSender.SendPackage(packageToSend);
        }

        #region  IBoxManager
        /// <summary>
        /// The confId argument is not used; this always asks for the throttle parameters.
        /// </summary>
        public void ReadConfig(int confId)
        {
            ReadThrottleParamsRequest();
        }

        /// <summary>
        /// Uses the map-write type 34, but with a two-byte payload (id 7 followed by 0xFF) instead
        /// of the 129-byte table that SendMap builds.
        /// </summary>
        public void FormatDevice()
        {
            DataPackage packageToSend = new DataPackage()
            {
                Type = 34,
                FrameId = 0,
                DataBytes = new byte[2],
            };

            packageToSend.DataBytes[0] = 7;
            packageToSend.DataBytes[1] = 0xFF;
            _packageSender.SendPackage(packageToSend);
        }
        #endregion
    }
}
