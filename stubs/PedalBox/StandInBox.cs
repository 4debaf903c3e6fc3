// Stand-in for the pedal box, the throttle controller that this machine lacks. It is reached
// through IGateway as over its serial link: it reads each frame sent to it and answers from its
// own state a few milliseconds later, on its own thread, as the box answers DeviceAgent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ProtocolUnit;

namespace PedalBox
{
    public class StandInBox : IGateway
    {
        /// <summary>
        /// Protocol 1, box id 0x2015, hardware topology 1 (a pedal box), software topology 1,
        /// hardware 1.0, software 1.0 release 1, production date 0x07DF at 12:00.
        /// </summary>
        private static readonly byte[] Hello = { 1, 0x20, 0x15, 1, 1, 1, 0, 1, 0, 0, 1, 0x07, 0xDF, 12, 0 };

        private readonly Link _link;
        private readonly PackageSender _sender;
        private readonly object _answersLock = new object();
        private Task _answers = Task.FromResult(0);
        private short[] _noThrottle;
        private short[] _fullThrottle;

        public StandInBox()
        {
            _link = new Link(this);
            new PackageCatcher(_link).OnGotNewPackage += Answer;
            _sender = new PackageSender(_link);
            Input0 = 400;
            Input1 = 200;
            Format();
        }

        public event Action<byte[]> OnBytesRecived;
        public bool IsConnected { get; private set; }

        /// <summary>
        /// A silent box reads nothing and answers nothing, as one that has fallen off its link.
        /// </summary>
        public bool Silent { get; set; }

        /// <summary>
        /// The raw inputs (0..4095) and the EEPROM and pedal flag bytes, set by the caller as a
        /// pedal would.
        /// </summary>
        public short Input0 { get; set; }
        public short Input1 { get; set; }
        public byte EepromFlags { get; set; }
        public byte PedalFlags { get; set; }

        public byte Program { get; private set; }
        public WorkingMode Mode { get; private set; }
        public byte ProgramSource { get; private set; }

        /// <summary>
        /// Map 0: 16 x 1 cells for each of 8 programs, program after program.
        /// </summary>
        public byte[] MapCells { get; private set; }

        /// <summary>
        /// The 41 bytes that types 160 and 162 carry: EV mode, the four learned ends low byte first,
        /// then 4 EV bytes for each of 8 programs.
        /// </summary>
        public byte[] ThrottleParams { get; private set; }

        public void Connect()
        {
            IsConnected = true;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        /// <summary>
        /// Frames are read in the order sent, each a few milliseconds after it was sent.
        /// </summary>
        public void SendPackage(byte[] package)
        {
            lock (_answersLock)
            {
                _answers = _answers.ContinueWith(previous =>
                {
                    Thread.Sleep(5);
                    if (IsConnected && !Silent)
                        _link.Receive(package);
                });
            }
        }

        private void Answer(DataPackage request)
        {
            var data = request.DataBytes;
            switch (request.Type)
            {
                case 3:
                    Send(4, Hello);
                    break;
                case 5:
                    Program = data[0];
                    ProgramSource = 1;
                    Send(4, Hello);
                    break;
                case 32:
                    if (data[0] == 0)
                        Send(33, new byte[] { 0, 16, 1, 8 }.Concat(MapCells).ToArray());
                    break;
                case 34:
                    if (data[0] == 7 && data[1] == 0xFF)
                    {
                        Format();
                    }
                    else if (data[0] == 0)
                    {
                        Array.Copy(data, 1, MapCells, 0, MapCells.Length);
                        Send(1, new byte[0]);
                    }
                    break;
                case 96:
                    var status = new Dictionary<byte, int>
                    {
                        { 101, Program }, { 102, Input0 }, { 103, Input1 }, { 110, (int)Mode },
                        { 111, ProgramSource }, { 112, EepromFlags }, { 113, PedalFlags },
                    };
                    Send(97, status.SelectMany(record => new[] { record.Key, (byte)(record.Value >> 8), (byte)record.Value }).ToArray());
                    break;
                case 160:
                    ThrottleParams = data;
                    break;
                case 161:
                    Send(162, ThrottleParams);
                    break;
                case 192:
                    _noThrottle = new[] { Input0, Input1 };
                    Mode = WorkingMode.LearningNoThrottle;
                    break;
                case 193:
                    _fullThrottle = new[] { Input0, Input1 };
                    Mode = WorkingMode.LearningFullThrottle;
                    break;
                case 194:
                    ApplyLearnedEnds();
                    Mode = WorkingMode.Enabled;
                    break;
                case 195:
                    Mode = WorkingMode.Disabled;
                    break;
                case 196:
                    Mode = WorkingMode.Enabled;
                    break;
            }
        }

        private void Send(byte type, byte[] data)
        {
            _sender.SendPackage(new DataPackage { Type = type, FrameId = 0, DataBytes = data });
        }

        private void ApplyLearnedEnds()
        {
            var ends = new[] { _noThrottle[0], _fullThrottle[0], _noThrottle[1], _fullThrottle[1] };
            for (int i = 0; i < ends.Length; i++)
            {
                ThrottleParams[1 + 2 * i] = (byte)ends[i];
                ThrottleParams[2 + 2 * i] = (byte)(ends[i] >> 8);
            }
        }

        /// <summary>
        /// The starting state, as a box in use has it: program 1 enabled, a rising map, EV enabled
        /// and a learned span of 400..3600 on input 0 and 200..1800 on input 1.
        /// </summary>
        private void Format()
        {
            Program = 1;
            Mode = WorkingMode.Enabled;
            ProgramSource = 0;
            MapCells = Enumerable.Range(0, 8 * 16).Select(i => (byte)(i % 16 * 17)).ToArray();
            ThrottleParams = new byte[41];
            ThrottleParams[0] = 1;
            for (int i = 9; i < ThrottleParams.Length; i += 4)
            {
                ThrottleParams[i] = 60;
                ThrottleParams[i + 1] = 40;
                ThrottleParams[i + 2] = 90;
                ThrottleParams[i + 3] = 30;
            }
            _noThrottle = new short[] { 400, 200 };
            _fullThrottle = new short[] { 3600, 1800 };
            ApplyLearnedEnds();
        }

        /// <summary>
        /// The box's own end of the link: what the box sends reaches its caller, and what the
        /// caller sends arrives here.
        /// </summary>
        private class Link : IGateway
        {
            private readonly StandInBox _box;

            public Link(StandInBox box)
            {
                _box = box;
            }

            public event Action<byte[]> OnBytesRecived;

            public bool IsConnected
            {
                get { return _box.IsConnected; }
            }

            public void SendPackage(byte[] package)
            {
                _box.OnBytesRecived?.Invoke(package);
            }

            public void Receive(byte[] bytes)
            {
                OnBytesRecived?.Invoke(bytes);
            }

            public void Connect()
            {
            }

            public void Disconnect()
            {
            }
        }
    }
}
