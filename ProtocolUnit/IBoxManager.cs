/*
 * Declares one event that fires when a connection is established.
 */
using System;

namespace ProtocolUnit
{
    public interface IBoxManager
    {
        event Action ConnectionEstablished;
    }
}
