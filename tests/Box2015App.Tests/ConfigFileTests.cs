/*
 * Checks that the presenter's throttle ends, EV settings and map survive a save to an XML file and
 * a load back, and how some of them are written in that file. The test connects a
 * MainFormPresenter to a StandInBox and sets every value one way. It saves, sets every value
 * another way, loads, and expects the first values back, then reads the file itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PedalBox;
using ProtocolUnit;
using Xunit;

namespace Box2015App.Tests
{
    public class ConfigFileTests : IDisposable
    {
        private readonly MainFormPresenter _presenter = new MainFormPresenter();
        /// <summary>
        /// GetTempFileName creates an empty file at this path, and Dispose deletes it after the
        /// test.
        /// </summary>
        private readonly string _path = Path.GetTempFileName();

        public ConfigFileTests()
        {
            _presenter.Connect(new StandInBox());
            // This wait holds only after the presenter has taken in its first status, which
            // reports the box's starting program 1.
            Wait.Until(() => _presenter.BoxStatus == BoxStatus.Connected && _presenter.ActualProgram == 1);
        }

        public void Dispose()
        {
            _presenter.Disconnect();
            File.Delete(_path);
        }

        /// <summary>
        /// Offsets 0 and 1 make every value differ between the two calls, and the two EV flags
        /// swap, so a load that missed any value would fail the comparison.
        /// </summary>
        private void SetValues(int offset)
        {
            var config = _presenter.ThrottleBlockConfig;
            config.Ai0NoThrottle = (short)(400 + offset);
            config.Ai0FullThrottle = (short)(3600 + offset);
            config.Ai1NoThrottle = (short)(200 + offset);
            config.Ai1FullThrottle = (short)(1800 + offset);
            config.EvEnabled = offset == 0;
            config.EvIceHeatStopEnabled = offset != 0;
            for (int i = 0; i < 8; i++)
            {
                config.ProgramsEvParams[i].EvStartKickdownAbove = (byte)(10 + i + offset);
                config.ProgramsEvParams[i].EvStopKickdownBelow = (byte)(20 + i + offset);
                config.ProgramsEvParams[i].EvHardKickdownAbove = (byte)(30 + i + offset);
                config.ProgramsEvParams[i].EvEngineStartLevel = (byte)(40 + i + offset);
                for (int j = 0; j < 16; j++)
                    _presenter.MapBytes[i, j] = (byte)(i * 16 + j + offset);
            }
        }

        private object[] Values()
        {
            var config = _presenter.ThrottleBlockConfig;
            // The list holds 6 throttle values, 32 EV bytes and the 128 map bytes; a
            // two-dimensional array is read program after program.
            return new object[] { config.Ai0NoThrottle, config.Ai0FullThrottle, config.Ai1NoThrottle, config.Ai1FullThrottle, config.EvEnabled, config.EvIceHeatStopEnabled }
                .Concat(config.ProgramsEvParams.SelectMany(p => new object[] { p.EvStartKickdownAbove, p.EvStopKickdownBelow, p.EvHardKickdownAbove, p.EvEngineStartLevel }))
                .Concat(_presenter.MapBytes.Cast<object>())
                .ToArray();
        }

        [Fact]
        public void LoadedFileGivesBackEverySavedValue()
        {
            SetValues(0);
            var saved = Values();
            _presenter.SaveConfigToFile(_path);
            SetValues(1);
            _presenter.LoadConfigFile(_path);
            Assert.Equal(saved, Values());

            var file = XDocument.Load(_path);
            // With offset 0, program 1's cells are 16 to 31, which the test expects as upper-case
            // hex in the second Bytes element.
            Assert.Equal("101112131415161718191A1B1C1D1E1F", file.Descendants("Bytes").ElementAt(1).Value);
            Assert.Equal(new[] { "true", "false" }, new[] { "EvEnabled", "EvIceHeatStopEnabled" }.Select(name => file.Descendants(name).Single().Value));
            // The test expects the working mode to stay out of the saved file.
            Assert.Empty(file.Descendants("Mode"));
        }
    }
}
