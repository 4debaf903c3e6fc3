/*
 * Subscribes to map updates and then requests map 0 from the device agent on construction. Every
 * map update from the keeper, for any id, sets AlreadyReadMaps, asks the agent for config 0 and
 * raises ConnectionEstablished, so all three repeat on each later update as well.
 */
using System;

namespace ProtocolUnit
{
    /// <summary>
    /// Класс менеджер для pedal box
    /// </summary>
    public class PedalBoxManager : IBoxManager
    {
        private readonly DeviceAgent _deviceAgent;
        public event Action ConnectionEstablished;

        public PedalBoxManager(DeviceAgent agent)
        {
            AlreadyReadMaps = false;
            _deviceAgent = agent;
            _deviceAgent.MapsKeeper.MapUpdated += MapsKeeper_MapUpdated;
            _deviceAgent.ReadMap(0);
        }

        private void MapsKeeper_MapUpdated(Map obj)
        {
            AlreadyReadMaps = true;
            _deviceAgent.ReadConfig(0);
            if(ConnectionEstablished != null)
            {
                ConnectionEstablished();
            }
        }

        public void StateChangeToLearnNoThrottle()
        {
        }

        public void StateChangeToLearnFullThrottle()
        {
        }

        public void StateChangeToNormal()
        {
        }

        public bool AlreadyReadMaps { get; private set;}
    }
}
