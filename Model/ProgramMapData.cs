/*
 * Stores one program's map cells as raw bytes, which XML serialization skips, and exposes them as
 * an uppercase hex string through Bytes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Model
{
    public class ProgramMapData
    {
        public ProgramMapData()
        {
            CellsBytes = new List<byte>();
        }

        public int ProgNum { get; set; }

        [XmlIgnore]
        public List<byte> CellsBytes { get; set; }

        public string Bytes
        {
            get
            {
                // Two hex digits per byte, so bytes 0x0A, 0xFF give "0AFF".
                var hex = new StringBuilder(CellsBytes.Count * 2);
                foreach (byte b in CellsBytes)
                    hex.AppendFormat("{0:X2}", b);
                return hex.ToString();
            }
            set
            {
                // Clearing first makes assignment replace the cells rather than append to them.
                CellsBytes.Clear();
                CellsBytes.AddRange(StringToByteArray(value));
            }
        }


        static byte[] StringToByteArray(string hex)
        {
            // Parses two characters in base 16 at each even offset, so "0AFF" gives 0x0A, 0xFF; an
            // odd length makes the last Substring throw.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => System.Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
    }
}
