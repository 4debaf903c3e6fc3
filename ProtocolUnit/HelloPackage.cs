/*
 * Plain settable record of identification fields: a protocol version, a 16-bit box id, topology
 * bytes, and software, hardware and production values, several of them split into separate high
 * and low bytes. Every property is an auto-property with no validation.
 */
namespace ProtocolUnit
{
    public class HelloPackage
    {
        public byte ProtocolVersion { get; set; }
        public ushort BoxId { get; set; }
        public byte SoftwareTopology { get; set; }
        public byte HardwareTopology { get; set; }
        public byte SoftwareVersionMajor { get; set; }
        public byte SoftwareVersionMinor { get; set; }
        public byte SoftwareVersionRelaseHiByte { get; set; }
        public byte SoftwareVersionRelaseLoByte { get; set; }
        public byte HardwareVersionHiByte { get; set; }
        public byte HardwareVersionLoByte { get; set; }
        public byte ProductionDateHiByte { get; set; }
        public byte ProductionDateLoByte { get; set; }
        public byte ProductionDateHour { get; set; }
        public byte ProductionDateMinute { get; set; }
    }
}
