/*
 * Checks framing over Wire: PackageSender turns a DataPackage into bytes and PackageCatcher
 * rebuilds packages from received bytes. xUnit builds a new instance for each test, so each test
 * starts with exactly one sent frame and nothing caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtocolUnit;
using Xunit;

namespace Box2015App.Tests
{
    public class FramingTests
    {
        /// <summary>
        /// Both ends of one wire: what is sent is kept, and what is received is raised by the test.
        /// </summary>
        internal class Wire : IGateway
        {
            public readonly List<byte[]> Sent = new List<byte[]>();
            public event Action<byte[]> OnBytesRecived;
            public bool IsConnected { get { return true; } }
            public void SendPackage(byte[] package) { Sent.Add(package); }
            public void Connect() { }
            public void Disconnect() { }
            public void Receive(byte[] bytes) { OnBytesRecived(bytes); }
        }

        private readonly Wire _wire = new Wire();
        private readonly List<DataPackage> _caught = new List<DataPackage>();

        public FramingTests()
        {
            new PackageCatcher(_wire).OnGotNewPackage += _caught.Add;
            new PackageSender(_wire).SendPackage(new DataPackage { Type = 34, FrameId = 5, DataBytes = new byte[] { 0, 0x80, 200 } });
        }

        [Fact]
        public void SentFrameIsCaughtWhole()
        {
            // The frame is 0x7F, then 5, the type 34, 5, the three data bytes, and last the XOR of
            // 34, 5 and the data bytes, which is 111.
            Assert.Equal(new byte[] { 0x7F, 5, 34, 5, 0, 0x80, 200, 34 ^ 5 ^ 0 ^ 0x80 ^ 200 }, _wire.Sent.Single());
            _wire.Receive(_wire.Sent[0]);
            var package = _caught.Single();
            Assert.Equal(34, package.Type);
            Assert.Equal(5, package.FrameId);
            Assert.Equal(new byte[] { 0, 0x80, 200 }, package.DataBytes);
        }

        [Fact]
        public void FrameSplitOverTwoReadsIsCaughtOnceWhole()
        {
            var frame = _wire.Sent[0];
            // Two stray bytes come first and only the four header bytes follow, so no package may
            // be caught until the rest arrives.
            _wire.Receive(new byte[] { 1, 2 }.Concat(frame.Take(4)).ToArray());
            Assert.Empty(_caught);
            _wire.Receive(frame.Skip(4).ToArray());
            Assert.Equal(new byte[] { 0, 0x80, 200 }, _caught.Single().DataBytes);
        }

        [Fact]
        public void FrameWithBadChecksumIsDroppedAndTheNextIsCaught()
        {
            var bad = (byte[])_wire.Sent[0].Clone();
            // Flipping the low bit of the last byte breaks the XOR check. The good frame follows
            // in the same read, and it must be the only package caught.
            bad[bad.Length - 1] ^= 1;
            _wire.Receive(bad.Concat(_wire.Sent[0]).ToArray());
            Assert.Equal(34, _caught.Single().Type);
        }
    }
}
