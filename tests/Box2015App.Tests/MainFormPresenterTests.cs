/*
 * Drives each MainFormPresenter command against a StandInBox, which answers on its own thread a
 * few milliseconds later, so each test waits until the result shows on the presenter or in the
 * box. The box starts from its Format state: program 1 enabled, map cells i % 16 * 17, EV enabled,
 * and learned spans 400..3600 on input 0 and 200..1800 on input 1. The expected numbers below come
 * from that state. DeviceAgentTests check DeviceAgent on its own, once over a StandInBox and once
 * over a FramingTests.Wire that never answers, and also check the cell layout of Map.
 */
using System;
using System.Linq;
using Model;
using PedalBox;
using ProtocolUnit;
using Xunit;

namespace Box2015App.Tests
{
    /// <summary>
    /// The presenter's commands, each through the presenter connected to the stand-in box.
    /// </summary>
    public class MainFormPresenterTests : IDisposable
    {
        private readonly StandInBox _box = new StandInBox();
        private readonly MainFormPresenter _presenter = new MainFormPresenter();

        public MainFormPresenterTests()
        {
            _presenter.Connect(_box);
            // The first status comes after the map and the throttle params are read.
            Wait.Until(() => _presenter.BoxStatus == BoxStatus.Connected && _presenter.ActualProgram == 1);
        }

        public void Dispose()
        {
            _presenter.Disconnect();
        }

        private byte[] MapBytesFlat()
        {
            // Cast<byte> reads a two-dimensional array row after row, so [program, cell] comes out
            // in the box's MapCells order, program after program.
            return _presenter.MapBytes.Cast<byte>().ToArray();
        }

        [Fact]
        public void ConnectMirrorsMap0AndReadsTheThrottleParams()
        {
            // The box gives map cells only in its type 33 answer and throttle params only in its
            // type 162 answer, so connecting alone must have asked for both.
            Assert.Equal(_box.MapCells, MapBytesFlat());
            Assert.Equal(new short[] { 400, 3600, 200, 1800 },
                new[] { _presenter.Ai0NoThrottle, _presenter.Ai0FullThrottle, _presenter.Ai1NoThrottle, _presenter.Ai1FullThrottle });
            Assert.True(_presenter.ThrottleBlockConfig.EvEnabled);
            // 90 is the third EV byte that Format writes for every program.
            Assert.Equal(90, _presenter.ThrottleBlockConfig.ProgramsEvParams[7].EvHardKickdownAbove);
        }

        [Fact]
        public void StatusShowsTheBoxState()
        {
            _box.Input0 = 2000;
            _box.Input1 = 1000;
            _box.EepromFlags = 1;
            // Going by the assertions below, pedal flag 0x2 shows as below learned and 0x10 as
            // kicked down; later, 0x4 shows as above learned and 0x8 as deviated.
            _box.PedalFlags = 0x2 | 0x10;
            Wait.Until(() => _presenter.EEpromFailure);
            // (2000 - 400) / (3600 - 400) = 0.5 on input 0's learned span gives 50 percent.
            Assert.Equal(50, _presenter.ActualXPercent);
            // Raw counts become volts as count * 5 / 4095, so 2000 reads about 2.44 V.
            Assert.Equal(2000 * 5 / 4095.0, _presenter.ActualVoltageIn0);
            Assert.Equal(1000 * 5 / 4095.0, _presenter.ActualVoltageIn1);
            Assert.Equal(WorkingMode.Enabled, _presenter.ActualWorkingMode);
            Assert.Equal(0, _presenter.ActualProgramSource);
            Assert.Equal(new[] { true, false, false, true },
                new[] { _presenter.GasPedalisBelowLearned, _presenter.GasPedalisAboveLearned, _presenter.GasPedalisdeviatedFromLearned, _presenter.GasPedalKickedDown });

            _box.PedalFlags = 0x4 | 0x8;
            _box.Input0 = 100;
            Wait.Until(() => _presenter.GasPedalisAboveLearned);
            // Input 100 lies below the learned 400, and the test expects 0 rather than a negative
            // percentage; likewise 4000, above 3600, is expected to give 100.
            Assert.Equal(0, _presenter.ActualXPercent);
            Assert.Equal(new[] { false, true, false }, new[] { _presenter.GasPedalisBelowLearned, _presenter.GasPedalisdeviatedFromLearned, _presenter.GasPedalKickedDown });

            _box.Input0 = 4000;
            Wait.Until(() => _presenter.ActualXPercent == 100);

            // No learned span yet: the pedal shows 0% and the status keeps coming.
            _presenter.ThrottleBlockConfig.Ai0FullThrottle = _presenter.ThrottleBlockConfig.Ai0NoThrottle;
            _box.Input0 = 1000;
            // Waiting on the new voltage shows that a status was taken in after the span became
            // zero.
            Wait.Until(() => _presenter.ActualVoltageIn0 == 1000 * 5 / 4095.0);
            Assert.Equal(0, _presenter.ActualXPercent);
        }

        [Fact]
        public void ReadMapBringsBackTheBoxCells()
        {
            // A wrong value is set first, so only a fresh read can bring back 68: this is flat
            // cell 52 in the box, and 52 % 16 * 17 = 4 * 17 = 68.
            _presenter.MapBytes[3, 4] = 99;
            _presenter.ReadMap();
            Wait.Until(() => _presenter.MapBytes[3, 4] == 68);
        }

        [Fact]
        public void SendMapStoresTheEditedCellsInTheBox()
        {
            _presenter.MapBytes[2, 5] = 201;
            _presenter.MapBytes[7, 15] = 7;
            var expected = MapBytesFlat();
            _presenter.SendMap();
            // Program 2, cell 5 is flat index 2 * 16 + 5 = 37.
            Wait.Until(() => _box.MapCells[2 * 16 + 5] == 201);
            Assert.Equal(expected, _box.MapCells);
        }

        [Fact]
        public void ModeDisabledAndEnabled()
        {
            _presenter.SetModeDisabled();
            // The mode reaches the presenter only through status record 110, so each wait needs a
            // fresh status.
            Wait.Until(() => _presenter.ActualWorkingMode == WorkingMode.Disabled);
            _presenter.SetModeEnabled();
            Wait.Until(() => _presenter.ActualWorkingMode == WorkingMode.Enabled);
        }

        [Fact]
        public void LearnedEndsAreAppliedAndReadBack()
        {
            _box.Input0 = 500;
            _box.Input1 = 300;
            // The box takes each learned end from its inputs at the moment the command arrives, so
            // the inputs are set before each command: 500 and 300 here, then 3000 and 1500.
            _presenter.StartLearningNoThrottle();
            Wait.Until(() => _presenter.ActualWorkingMode == WorkingMode.LearningNoThrottle);
            _box.Input0 = 3000;
            _box.Input1 = 1500;
            _presenter.StartLearningFullThrottle();
            Wait.Until(() => _presenter.ActualWorkingMode == WorkingMode.LearningFullThrottle);
            _presenter.ApplyThrottleLearnings();
            Wait.Until(() => _presenter.ActualWorkingMode == WorkingMode.Enabled);
            // Applying changes only the box's stored params; the presenter keeps its last read
            // value, 400, until the params are read back.
            Assert.Equal(400, _presenter.Ai0NoThrottle);

            _presenter.ReadThrottleParamsRequest();
            Wait.Until(() => _presenter.Ai0NoThrottle == 500);
            Assert.Equal(new short[] { 500, 3000, 300, 1500 },
                new[] { _presenter.Ai0NoThrottle, _presenter.Ai0FullThrottle, _presenter.Ai1NoThrottle, _presenter.Ai1FullThrottle });
        }

        [Fact]
        public void SetSoftwareProgram()
        {
            _presenter.SetSoftwareProgram(3);
            Wait.Until(() => _presenter.ActualProgram == 3);
            // The box marks a program chosen over the link with program source 1; it starts at 0.
            Assert.Equal(1, _presenter.ActualProgramSource);
        }

        [Fact]
        public void SentThrottleAndEvParamsAreReadBack()
        {
            var config = _presenter.ThrottleBlockConfig;
            config.EvEnabled = false;
            config.EvIceHeatStopEnabled = true;
            for (int i = 0; i < 8; i++)
            {
                config.ProgramsEvParams[i].EvStartKickdownAbove = (byte)(10 + i);
                config.ProgramsEvParams[i].EvStopKickdownBelow = (byte)(20 + i);
                config.ProgramsEvParams[i].EvHardKickdownAbove = (byte)(30 + i);
                config.ProgramsEvParams[i].EvEngineStartLevel = (byte)(40 + i);
            }
            _presenter.ApplyEvParams(config);
            // Format's first byte, 1, came with EV enabled; the test expects EV disabled with heat
            // stop enabled to give 2.
            Wait.Until(() => _box.ThrottleParams[0] == 2);

            // The local copy is cleared so the values checked below can only have come from the
            // box.
            config.EvIceHeatStopEnabled = false;
            foreach (var evParams in config.ProgramsEvParams)
                evParams.EvStartKickdownAbove = evParams.EvStopKickdownBelow = evParams.EvHardKickdownAbove = evParams.EvEngineStartLevel = 0;
            _presenter.ReadThrottleParamsRequest();
            Wait.Until(() => config.EvIceHeatStopEnabled);
            Assert.False(config.EvEnabled);
            Assert.Equal(Enumerable.Range(0, 8).SelectMany(i => new[] { 10 + i, 20 + i, 30 + i, 40 + i }),
                config.ProgramsEvParams.SelectMany(p => new int[] { p.EvStartKickdownAbove, p.EvStopKickdownBelow, p.EvHardKickdownAbove, p.EvEngineStartLevel }));
            // Sending the EV params left the learned ends in the box unchanged.
            Assert.Equal(new short[] { 400, 3600, 200, 1800 },
                new[] { _presenter.Ai0NoThrottle, _presenter.Ai0FullThrottle, _presenter.Ai1NoThrottle, _presenter.Ai1FullThrottle });

            _presenter.SendThrottleBoxParams(new ThrottleBlockConfig { Ai0NoThrottle = 500, Ai0FullThrottle = 3000, Ai1NoThrottle = 300, Ai1FullThrottle = 1500 });
            Wait.Until(() => BitConverter.ToInt16(_box.ThrottleParams, 1) == 500);
            // The box keeps the four ends low byte first at bytes 1 to 8, which BitConverter reads
            // as Int16 on a little-endian machine.
            Assert.Equal(new short[] { 500, 3000, 300, 1500 }, Enumerable.Range(0, 4).Select(i => BitConverter.ToInt16(_box.ThrottleParams, 1 + 2 * i)));
        }

        [Fact]
        public void FormatPutsTheBoxBackToItsStart()
        {
            var startCells = _box.MapCells.ToArray();
            var startParams = _box.ThrottleParams.ToArray();
            _presenter.MapBytes[0, 1] = 5;
            _presenter.SendMap();
            _presenter.ThrottleBlockConfig.ProgramsEvParams[0].EvEngineStartLevel = 1;
            // Byte 12 is program 0's fourth EV byte, since EV bytes start at 9, so the wait below
            // expects a null config to send the presenter's own ThrottleBlockConfig with the
            // changed engine start level.
            _presenter.SendThrottleBoxParams(null);
            _presenter.SetSoftwareProgram(4);
            Wait.Until(() => _presenter.ActualProgram == 4 && _box.MapCells[1] == 5 && _box.ThrottleParams[12] == 1);

            // The box resets on a type 34 frame with data 7, 0xFF and sends no answer, so the wait
            // relies on the next status showing program 1 again.
            _presenter.FormatDevice();
            Wait.Until(() => _presenter.ActualProgram == 1);
            Assert.Equal(startCells, _box.MapCells);
            Assert.Equal(startParams, _box.ThrottleParams);
        }

        [Fact]
        public void SilentBoxIsReconnectedWhenItRecovers()
        {
            // A silent box reads nothing, so status requests go unanswered and the presenter is
            // expected to fall back to searching.
            _box.Silent = true;
            Wait.Until(() => _presenter.BoxStatus == BoxStatus.Searching);
            _box.Silent = false;
            // Changing the input means the 50 percent check can only pass on a status read after
            // the reconnection.
            _box.Input0 = 2000;
            Wait.Until(() => _presenter.BoxStatus == BoxStatus.Connected && _presenter.ActualXPercent == 50, 15);
        }

        [Fact]
        public void DisconnectReachesDisconnected()
        {
            _presenter.Disconnect();
            // Both are checked without waiting, so Disconnect must reach this state, and the box's
            // own Disconnect, before it returns.
            Assert.Equal(BoxStatus.Disconnected, _presenter.BoxStatus);
            Assert.False(_box.IsConnected);
        }
    }

    public class DeviceAgentTests
    {
        [Fact]
        public void SendMapsStoresMap0InTheBox()
        {
            var box = new StandInBox();
            // With no presenter, the agent is expected to connect the box and read its map without
            // further calls; MapUpdated marks that read.
            var agent = new DeviceAgent(box);
            var mapRead = false;
            agent.MapsKeeper.MapUpdated += map => mapRead = true;
            Wait.Until(() => mapRead);
            Assert.True(agent.IsConnected);
            // The test expects GetBytes to give the kept cells, so this write changes map 0
            // itself; index 17 is program 1, cell 1.
            agent.MapsKeeper.GetMap(0).GetBytes()[17] = 77;
            agent.SendMaps();
            Wait.Until(() => box.MapCells[17] == 77);
            agent.Disconnect();
            Assert.False(agent.IsConnected);
        }

        [Fact]
        public void SendMapSendsTheCellsOfTheMapItNames()
        {
            // Wire never answers, so the two maps are fed straight to MapsKeeper in the form the
            // box answers with: map number, 16, 1, then 8 programs and the cells.
            var wire = new FramingTests.Wire();
            var agent = new DeviceAgent(wire);
            var cells = Enumerable.Range(0, 8 * 16).Select(i => (byte)i).ToArray();
            agent.MapsKeeper.AnalizeNewData(new byte[] { 0, 16, 1, 8 }.Concat(new byte[8 * 16]).ToArray());
            agent.MapsKeeper.AnalizeNewData(new byte[] { 1, 16, 1, 8 }.Concat(cells).ToArray());
            agent.SendMap(1);
            agent.Disconnect();
            // Skipping the four header bytes leaves the map number and the 128 cells of map 1, not
            // map 0's zeros.
            Assert.Equal(new byte[] { 1 }.Concat(cells), wire.Sent.Single(frame => frame[2] == 34).Skip(4).Take(1 + 8 * 16));
        }

        [Fact]
        public void MapCellsLieRowAfterRowInEachProgramsBlock()
        {
            // This is two programs of 4 x 2 cells. The expected order runs x fastest, then y, then
            // program, so a cell's index is program * 8 + y * 4 + x.
            var map = new ProtocolUnit.Map(0, 2, 4, 2);
            for (byte program = 0; program < 2; program++)
                for (byte y = 0; y < 2; y++)
                    for (byte x = 0; x < 4; x++)
                        map[program, x, y] = (byte)(program * 8 + y * 4 + x);
            Assert.Equal(Enumerable.Range(0, 16).Select(i => (byte)i), map.GetBytes());
        }
    }
}
