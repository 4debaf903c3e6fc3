/*
 * Reassembles frames from the gateway's byte stream in a growing buffer. A frame is 0x7F, a length
 * L, then L bytes beginning with the type and frame id, then a checksum that XORs those L bytes,
 * L+3 bytes in all. Each valid frame is cut from the buffer and raised as a DataPackage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProtocolUnit
{
    public class PackageCatcher
    {
        private const int PackageDelimeter = 0x7F;
        public event Action<DataPackage> OnGotNewPackage;
        private readonly List<byte> _buffor;

        public PackageCatcher(IGateway gateway)
        {
            this.gateway = gateway;
            _buffor = new List<byte>();
            gateway.OnBytesRecived += Gateway_OnBytesRecived;
        }

        private void Gateway_OnBytesRecived(byte[] bytesRecived)
        {
            _buffor.AddRange(bytesRecived);
            while (_buffor.Count > 0)
            {
                // Bytes before the next delimiter are discarded to resynchronise.
                while (_buffor.FirstOrDefault() != PackageDelimeter)
                {
                    _buffor.RemoveAt(0);
                    if (_buffor.Count == 0) return;
                    continue;
                }

                if (_buffor.Count < 5) return;
                var packageLenght = _buffor[1];
                // An L below 2 cannot carry a type and a frame id, so only this delimiter is
                // dropped and the scan restarts at the next 0x7F.
                if (packageLenght < 2)
                {
                    _buffor.RemoveAt(0);
                    continue;
                }
                if (_buffor.Count < packageLenght + 3) return;
                {
                  byte crc = 0x00;

                  // Example: 7F 03 01 05 AA needs the checksum 01^05^AA = AE and yields the
                  // payload [AA].
                  for(int i = 0; i < packageLenght; ++i)
                    {
                    crc ^= _buffor[i + 2];
                    }

                  if( _buffor[ packageLenght + 2 ] != crc )
                  {
                    _buffor.RemoveAt(0);
                    continue;
                  }
                    
                }


                var dataPackage = new DataPackage()
                {
                    Type = _buffor[2],
                    FrameId = _buffor[3],
                    DataBytes =  new byte[packageLenght-2]
                };
                for(var i=0; i< packageLenght-2;i++)
                {
                    dataPackage.DataBytes[i]=_buffor[i+4];
                }
                // Removing the frame before raising the event leaves the buffer ready for the next
                // scan.
                _buffor.RemoveRange(0, packageLenght + 3);
                    OnGotNewPackage?.Invoke(dataPackage);
            }

            
        }

        private IGateway gateway;
        
    }
}
