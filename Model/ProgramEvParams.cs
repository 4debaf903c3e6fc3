/*
 * Holds one program's EV byte thresholds, keyed by ProgNum; ThrottleBlockConfig keeps eight of
 * these in an array.
 */
namespace Model
{
    public class ProgramEvParams
    {
        public int ProgNum { get; set; }
        public byte EvStartKickdownAbove { get; set; }
        public byte EvStopKickdownBelow { get; set; }
        public byte EvHardKickdownAbove { get; set; }
        public byte EvEngineStartLevel { get; set; }
    }
}
