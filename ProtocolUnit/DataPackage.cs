/*
 * Holds one decoded frame: its type byte, frame id and payload bytes.
 */
namespace ProtocolUnit
{
    public struct DataPackage
    {
        public byte Type { get; set; }
        public byte FrameId { get; set; }
        public byte[] DataBytes { get; set; }
    }
}
