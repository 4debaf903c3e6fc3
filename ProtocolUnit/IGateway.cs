/*
 * Abstracts a byte transport that connects, disconnects, sends packages and reports received bytes
 * by event.
 */
using System;

namespace ProtocolUnit
{
    public interface IGateway
    {
        event Action<byte[]> OnBytesRecived;
        bool IsConnected { get; }
        void SendPackage(byte[] package);
        void Connect();
        void Disconnect();
    }     
}
