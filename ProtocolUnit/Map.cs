/*
 * Stores a map as one flat byte array holding ProgramsCount blocks of SizeX by SizeY cells. The
 * indexer addresses single cells, and SetBytes replaces the whole content and then raises
 * MapUpdated.
 */
using System;

namespace ProtocolUnit
{
    public class Map
    {
        private readonly byte[] _dataBytes;
        public byte MapId { get; private set; }
        public byte SizeX { get; private set; }
        public byte SizeY { get; private set; }
        public byte ProgramsCount { get; private set; }

        public Map(byte id, byte programsCount, byte sizeX, byte sizeY)
        {
            MapId = id;
            SizeX = sizeX;
            SizeY = sizeY;
            ProgramsCount = programsCount;
            _dataBytes = new byte[sizeX * sizeY * programsCount];
        }

        public byte this[byte program, byte x, byte y]
        {
            // Example: with SizeX 4 and SizeY 3, program 1, x 2, y 1 gives 1*12 + 1*4 + 2 = 18.
            get
            {
                // Each program occupies a SizeX*SizeY block; within it each row holds SizeX cells.
                return _dataBytes[ program * SizeX * SizeY + y * SizeX + x];
            }
            set
            {
                _dataBytes[ program * SizeX * SizeY + y * SizeX + x] = value;
            }
        }

        /// <summary>
        /// Returns the live array, so writes to it change the map without raising MapUpdated.
        /// </summary>
        public byte[] GetBytes()
        {
            return _dataBytes;
        }

        public void SetBytes(byte[] dataBytes)
        {
            if (_dataBytes.Length != dataBytes.Length) throw new ArgumentException("Wrong data bytes for map");
            Array.Copy(dataBytes, _dataBytes, dataBytes.Length);
            MapUpdated?.Invoke(this);
        }

        public event Action<Map> MapUpdated;
    }
}
