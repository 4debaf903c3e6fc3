namespace ProtocolUnit
{
    /// <summary>
    /// Writes each package as one frame in the format that PackageCatcher reads: 0x7F, length,
    /// type, frame id, data, then the XOR checksum of the length bytes from type on.
    /// </summary>
    public class PackageSender
    {
        private const byte PackageDelimeter = 0x7F;
        private readonly IGateway _gateway;
        private readonly object _sendLock = new object();

        public PackageSender(IGateway gateway)
        {
            _gateway = gateway;
        }

        /// <summary>
        /// Called from the agent's worker and from its callers' threads, so frames are written one
        /// at a time.
        /// </summary>
        public void SendPackage(DataPackage package)
        {
            var frame = new byte[package.DataBytes.Length + 5];
            frame[0] = PackageDelimeter;
            frame[1] = (byte)(package.DataBytes.Length + 2);
            frame[2] = package.Type;
            frame[3] = package.FrameId;
            package.DataBytes.CopyTo(frame, 4);
            byte crc = 0x00;
            for (int i = 2; i < frame.Length - 1; i++)
            {
                crc ^= frame[i];
            }
            frame[frame.Length - 1] = crc;

            lock (_sendLock)
            {
                _gateway.SendPackage(frame);
            }
        }
    }
}
