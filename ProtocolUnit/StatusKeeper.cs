/*
 * Merges status packages of 3-byte records (id, then a 16-bit value high byte first) into a table
 * that keeps the latest value per id, then raises OnGotNewStatus with a copy of the whole table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using log4net;

namespace ProtocolUnit
{
    public class StatusKeeper
    {
        readonly Dictionary<byte, short> _statusIdToShort;

        public event Action<Dictionary<byte, short>> OnGotNewStatus;
                      
        public StatusKeeper()
        {
            _statusIdToShort = new Dictionary<byte, short>();
        }

        public void AnalizeNewStatus(DataPackage recivedPackage)
        {
            if (recivedPackage.DataBytes.Length % 3 != 0)      //array length should consist of 3-byte records
            {
                Debugger.Break();
                return;
            }

            var numOfStatuses = recivedPackage.DataBytes.Length / 3;

            for (int i = 0; i < numOfStatuses; i++)
            {
                var offset = i*3;
                var regId = recivedPackage.DataBytes[offset];
                // Example: bytes 0x01, 0x2C give 1*256+44 = 300; a high byte of 0x80 or more wraps
                // negative, so 0xFF, 0xFF gives -1.
                var value = (short)(recivedPackage.DataBytes[offset + 1] * 256 + recivedPackage.DataBytes[offset + 2]);   //high byte first

                if (_statusIdToShort.ContainsKey(regId))
                    _statusIdToShort[regId] = value;
                else
                    _statusIdToShort.Add(regId, value);
            }
            // Copy so handlers can't alter the kept table; it holds every id seen so far, not only
            // this package's.
            var statusesToReturn = new Dictionary<byte, short>(_statusIdToShort);
            if (OnGotNewStatus != null)
                OnGotNewStatus(statusesToReturn);
        }             
    }
}
