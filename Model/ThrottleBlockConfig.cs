/*
 * Holds no-throttle and full-throttle values for Ai0 and Ai1, the map id in use, EV settings for
 * eight programs, and two EV flags that Mode packs into one byte.
 */
using System.Xml.Serialization;

namespace Model
{
    public class ThrottleBlockConfig
    {
        #region Throttle

        public ThrottleBlockConfig()
        {
            // Every slot is filled, so no entry is null after construction.
            ProgramsEvParams = new ProgramEvParams[8];
            for (int i = 0; i < 8; i++)
            {
                ProgramsEvParams[i] = new ProgramEvParams();
            }
        }
        public short Ai0NoThrottle { get; set; }
        public short Ai0FullThrottle { get; set; }

        public short Ai1NoThrottle { get; set; }
        public short Ai1FullThrottle { get; set; }
        public int UseMapId { get; set; }
        #endregion
        /// <summary>
        /// This is a public field, not a property, and XmlSerializer still writes it.
        /// </summary>
        public ProgramEvParams[] ProgramsEvParams;
        public bool EvEnabled { get; set; }
        public bool EvIceHeatStopEnabled { get; set; }

        [XmlIgnore]
        public byte Mode
        {
            get
            {
                // Bit 0 is EvEnabled and bit 1 is EvIceHeatStopEnabled, so both set gives 3.
                byte mode = 0;
                if (EvEnabled) mode++;
                if (EvIceHeatStopEnabled) mode += 2;
                return mode;
            }
            set
            {
                // Higher bits are ignored, so setting 0x07 reads back as 3.
                EvEnabled = (value & 0x01) == 0x01;
                EvIceHeatStopEnabled = (value & 0x02) == 2;
            }
        }
    }
}
