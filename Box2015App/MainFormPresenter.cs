/*
 * Wraps one DeviceAgent connection for the main form. Connect builds a new agent over a gateway,
 * shuts down any earlier one and subscribes to its connection-status, status-dictionary and
 * map-update events. Incoming status values are decoded into read-only properties, and updates to
 * map 0 are copied into the 8x16 MapBytes grid before MapCellsChanged is raised. The same grid is
 * flattened and sent back by SendMap, and is saved to or restored from an XML file along with the
 * throttle configuration. Of the members that use the agent, only SendMap and Disconnect check for
 * a missing connection, so Connect must be called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtocolUnit;
using Model;
using Box2015App.XmlSave;

namespace Box2015App
{
    public class MainFormPresenter
    {
        /// <summary>
        /// Replaced on each Connect and set to null by Disconnect; members that dereference it
        /// without a check throw NullReferenceException until Connect runs.
        /// </summary>
        private DeviceAgent _deviceAgent;


        public event Action<BoxStatus> BoxStatusChanged;

        /// <summary>
        /// BoxStatus is stored before the event is raised, so handlers that read the property see
        /// the new value.
        /// </summary>
        private void _deviceAgent_OnConnectionStatusChanged(BoxStatus boxStatus)
        {
            BoxStatus = boxStatus;
            if (BoxStatusChanged != null)
                BoxStatusChanged(boxStatus);
        }

        /// <summary>
        /// Rows 0..7 and columns 0..15. SaveConfigToFile writes each row as program row+1 with 16
        /// cells. The field is public, so the form can edit cells directly, and SendMap pushes
        /// whatever the field holds.
        /// </summary>
        public byte[,] MapBytes = new byte[8, 16];

        public BoxStatus BoxStatus { get; private set; }


        public event Action MapCellsChanged;

        /// <summary>
        /// Only the map with id 0 is mirrored, and only its third index 0 is copied. Updates for
        /// any other map id are ignored and raise no event.
        /// </summary>
        private void MapsKeeper_MapUpdated(ProtocolUnit.Map map)
        {
            if (map.MapId == 0)
            {
                for (byte i = 0; i < 8; i++)
                {
                    for (byte jj = 0; jj < 16; jj++)
                    {
                        MapBytes[i, jj] = map[i, jj, 0];
                    }
                }

                if (MapCellsChanged != null) MapCellsChanged();
            }
        }

        public double ActualXPercent { get; private set; }
        public double ActualVoltageIn0 { get; private set; }
        public double ActualVoltageIn1 { get; private set; }

        public short Ai0NoThrottle
        {
            get { return _deviceAgent.Config.ThrottleBlockConfig.Ai0NoThrottle; }
        }
        public short Ai0FullThrottle
        {
            get { return _deviceAgent.Config.ThrottleBlockConfig.Ai0FullThrottle; }
        }
        public short Ai1NoThrottle
        {
            get { return _deviceAgent.Config.ThrottleBlockConfig.Ai1NoThrottle; }
        }
        public short Ai1FullThrottle
        {
            get { return _deviceAgent.Config.ThrottleBlockConfig.Ai1FullThrottle; }
        }

        public int ActualProgram { get; private set; }
        public int ActualProgramSource { get; private set; }
        public bool EEpromFailure { get; private set; }
        public bool GasPedalKickedDown { get; private set; }
        public bool GasPedalisBelowLearned { get; private set; }
        public bool GasPedalisAboveLearned { get; private set; }
        public bool GasPedalisdeviatedFromLearned { get; private set; }

        /// <summary>
        /// Each key is a status id and may be missing; only the keys present update their
        /// properties, and the rest keep their earlier values.
        /// </summary>
        private void _deviceAgent_OnGotNewStatus(Dictionary<byte, short> dic)
        {
            if (dic.ContainsKey(102))
            {
                var raw = dic[102];

                // Only the Ai0 learned ends are used, so the percentage follows input 102 alone.
                var rawMin = ThrottleBlockConfig.Ai0NoThrottle;
                var rawMax = ThrottleBlockConfig.Ai0FullThrottle;
                                           
                // The result is an integer percentage of the learned span, clamped to 0..100. With
                // NoThrottle 400, FullThrottle 3600 and raw 2000, the result is 1600*100/3200 =
                // 50. With no span learned yet (equal ends) it is 0.
                var del = Math.Abs(rawMax - rawMin);
                var rawAboveMin = raw - rawMin;
                // The operands are short values promoted to int, so the division truncates before
                // the result becomes a double: 1599*100/3200 gives 49, not 49.97.
                ActualXPercent = del == 0 ? 0 : Math.Min(100, Math.Max(0, rawAboveMin * 100 / del));
                // A 0..4095 count is scaled to 0..5 V, so 4095 gives 5.0 and 2048 gives about 2.5.
                // Key 103 is read whenever 102 is present, and the indexer throws
                // KeyNotFoundException if 103 is absent.
                ActualVoltageIn0 = dic[102] * 5 / 4095.0;
                ActualVoltageIn1 = dic[103] * 5 / 4095.0;
            }
            if (dic.ContainsKey(110))
            {
                // The raw value is cast without a range check, so an unknown number becomes an
                // unnamed WorkingMode value.
                ActualWorkingMode =(WorkingMode) dic[110];
            }
            if (dic.ContainsKey(101))
            {
                ActualProgram = dic[101];
            }
            if (dic.ContainsKey(111))
            {
                ActualProgramSource = dic[111];
            }
            if (dic.ContainsKey(112))
            {
                // Convert.ToByte throws OverflowException for values outside 0..255. Bit 0 marks
                // the EEPROM failure.
                EEpromFailure = ((Convert.ToByte(dic[112]) & 0x1) == 0x1);
            }
            if (dic.ContainsKey(113))
            {
                // Four bits are read from one byte: 0x2 below learned, 0x4 above learned, 0x8
                // deviated, 0x10 kicked down. For example, 0x12 sets below-learned and
                // kicked-down.
                GasPedalisBelowLearned = ((Convert.ToByte(dic[113]) & 0x2) == 0x2);
                GasPedalisAboveLearned = ((Convert.ToByte(dic[113]) & 0x4) == 0x4);
                GasPedalisdeviatedFromLearned = ((Convert.ToByte(dic[113]) & 0x8) == 0x8);
                GasPedalKickedDown = ((Convert.ToByte(dic[113]) & 0x10) == 0x10);
            }
        }

        public WorkingMode ActualWorkingMode { get;private set; }
        /// <summary>
        /// This returns the agent's live config object, so changes made through it change the
        /// agent's configuration.
        /// </summary>
        public ThrottleBlockConfig ThrottleBlockConfig { get { return _deviceAgent.Config.ThrottleBlockConfig;} }

        public BoxConfig DeviceAgentConfig { get { return _deviceAgent.Config; } }

        public void Connect(string comport)
        {
            Connect(new ComportGateway(comport));
        }

        /// <summary>
        /// Disconnect runs first so the earlier agent is shut down before the field is overwritten.
        /// </summary>
        public void Connect(IGateway gateway)
        {
            Disconnect();
            _deviceAgent = new DeviceAgent(gateway);
            _deviceAgent.OnConnectionStatusChanged += _deviceAgent_OnConnectionStatusChanged;
            _deviceAgent.OnGotNewStatus += _deviceAgent_OnGotNewStatus;
            _deviceAgent.MapsKeeper.MapUpdated += MapsKeeper_MapUpdated;
        }
        public void Disconnect()
        {
            if(_deviceAgent!=null)_deviceAgent.Disconnect();
            _deviceAgent = null;
        }
        /// <summary>
        /// Only requests map 0. The data arrives later through MapsKeeper_MapUpdated.
        /// </summary>
        public void ReadMap()
        {
            _deviceAgent.ReadMap(0);
        }

        /// <summary>
        /// Passing null resends the agent's current throttle configuration.
        /// </summary>
        public void SendThrottleBoxParams(ThrottleBlockConfig throttleBlockConfig)
        {
            if (throttleBlockConfig == null)
                throttleBlockConfig = _deviceAgent.Config.ThrottleBlockConfig;
            _deviceAgent.SendThrottleBlockParamsRequest(throttleBlockConfig);
        }

        public void SendMap()
        {
            if (_deviceAgent == null) return;
            // Flattened row by row: index = row*16 + column, so row 2, column 5 lands at 37. The
            // agent's map 0 is filled before SendMap(0) transmits it.
            byte[] bytes = new byte[8 * 16];
            int iBytes = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int ii = 0; ii<16; ii++)
                {
                    bytes[iBytes] = MapBytes[i, ii];
                    iBytes++;
                }
            }
            _deviceAgent.MapsKeeper.GetMap(0).SetBytes(bytes);
            _deviceAgent.SendMap(0);
        }

        public void SetModeDisabled()
        {
            _deviceAgent.SendDisabledModeRequest();
        }
        public void SetModeEnabled()
        {
            _deviceAgent.SendEnabledModeRequest();
        }
        public void StartLearningNoThrottle()
        {
            _deviceAgent.SendNoThrottleLearnRequest();
        }
        public void StartLearningFullThrottle()
        {
            _deviceAgent.SendFullThrottleLearnRequest();
        }
        public void ApplyThrottleLearnings()
        {
            _deviceAgent.SendApplyLearningsRequest();
        }
        public void SetSoftwareProgram(byte prognum)
        {
            _deviceAgent.SetSoftwareProgram(prognum);
        }
        public void ApplyEvParams(ThrottleBlockConfig throttleBlockConfig)
        {
            _deviceAgent.SendThrottleBlockParamsRequest(throttleBlockConfig);
        }

        public void SaveConfigToFile(string filePath)
        {
            // A fresh BoxConfig gets the learned ends and mode, and its FileVersion is set to 1.
            BoxConfig bc = new BoxConfig();
            ThrottleBlockConfig tbc = _deviceAgent.Config.ThrottleBlockConfig;

            bc.ThrottleBlockConfig.Ai0NoThrottle = tbc.Ai0NoThrottle;
            bc.ThrottleBlockConfig.Ai0FullThrottle = tbc.Ai0FullThrottle;
            bc.ThrottleBlockConfig.Ai1NoThrottle = tbc.Ai1NoThrottle;
            bc.ThrottleBlockConfig.Ai1FullThrottle = tbc.Ai1FullThrottle;
            bc.ThrottleBlockConfig.Mode = tbc.Mode;
            bc.FileVersion = 1;
            for (int i = 0; i < 8; i++)
            {
                var pep = tbc.ProgramsEvParams[i];
                // Program numbers 1..8 are stored, one higher than the array index.
                pep.ProgNum = i + 1;
                bc.ThrottleBlockConfig.ProgramsEvParams[i] = pep;
            }

            var mapData = new MapData();
            var programsData = new List<ProgramMapData>();
            // Each MapBytes row becomes one ProgramMapData with its 16 cells in column order, and
            // all eight go into a single MapData.
            for (int i = 0; i < 8; i++)
            {
                var progMap = new ProgramMapData();
                progMap.ProgNum = i + 1;
                for (int ii = 0; ii < 16; ii++)
                {
                    progMap.CellsBytes.Add(MapBytes[i, ii]);
                }
                programsData.Add(progMap);
            }
            mapData.ProgramsData.AddRange(programsData);
            bc.MapsDatas.Add(mapData);
            
            XmlImportExport.SaveToFile(filePath, bc);
        }

        /// <summary>
        /// Only the mode, the four learned ends and four EV fields per program are copied into the
        /// agent's config. Nothing is sent to the device here. The file must hold at least 8
        /// programs of 16 cells in MapsDatas[0], or the list indexers throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void LoadConfigFile(string filePath)
        {
            var bc = XmlImportExport.LoadSchemaFromXml(filePath);
            _deviceAgent.Config.ThrottleBlockConfig.Mode = bc.ThrottleBlockConfig.Mode;
            _deviceAgent.Config.ThrottleBlockConfig.Ai0NoThrottle = bc.ThrottleBlockConfig.Ai0NoThrottle;
            _deviceAgent.Config.ThrottleBlockConfig.Ai0FullThrottle = bc.ThrottleBlockConfig.Ai0FullThrottle;
            _deviceAgent.Config.ThrottleBlockConfig.Ai1NoThrottle = bc.ThrottleBlockConfig.Ai1NoThrottle;
            _deviceAgent.Config.ThrottleBlockConfig.Ai1FullThrottle = bc.ThrottleBlockConfig.Ai1FullThrottle;
            for (int i = 0; i < 8; i++)
            {
                _deviceAgent.Config.ThrottleBlockConfig.ProgramsEvParams[i].EvEngineStartLevel = bc.ThrottleBlockConfig.ProgramsEvParams[i].EvEngineStartLevel;
                _deviceAgent.Config.ThrottleBlockConfig.ProgramsEvParams[i].EvHardKickdownAbove = bc.ThrottleBlockConfig.ProgramsEvParams[i].EvHardKickdownAbove;
                _deviceAgent.Config.ThrottleBlockConfig.ProgramsEvParams[i].EvStopKickdownBelow = bc.ThrottleBlockConfig.ProgramsEvParams[i].EvStopKickdownBelow;
                _deviceAgent.Config.ThrottleBlockConfig.ProgramsEvParams[i].EvStartKickdownAbove = bc.ThrottleBlockConfig.ProgramsEvParams[i].EvStartKickdownAbove;
            }

            for (int i = 0; i < 8; i++)
            {
                // Programs are taken by list position, not by their stored ProgNum.
                var progMap = bc.MapsDatas[0].ProgramsData[i];
                for (int ii = 0; ii<16; ii++)
                {
                    MapBytes[i, ii] = progMap.CellsBytes[ii];
                }
            }

            // Raised so views re-read MapBytes after the load.
            if(MapCellsChanged != null)MapCellsChanged();

        }

        public void ReadThrottleParamsRequest()
        {
            _deviceAgent.ReadThrottleParamsRequest();
        }

        public void FormatDevice()
        {
            _deviceAgent.FormatDevice();
        }
    }
}
