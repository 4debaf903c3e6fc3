/*
 * Keeps maps by id and builds or refreshes them from raw messages laid out as id, SizeX, SizeY,
 * program count, then the cell bytes. The MapUpdated event of each stored map is forwarded as the
 * keeper's own MapUpdated.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ProtocolUnit
{
    public class MapsKeeper
    {
        private readonly IDictionary<byte, Map> _mapsDictionary;

        public MapsKeeper()
        {
            _mapsDictionary = new Dictionary<byte, Map>();
        }

        public void AnalizeNewData(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 4) return;
            var mapId = bytes[0];
            var x= bytes[1];
            var y= bytes[2];
            var programsCount= bytes[3]; 
            // The payload must hold at least x*y*programsCount bytes, and extra trailing bytes are
            // ignored; for example, 2 by 2 with one program needs 8 bytes in total.
            if (bytes.Length - 4 < x*y*programsCount) return;
            Map existingMap;
            // A message whose sizes differ from an already stored map with the same id is dropped.
            if (_mapsDictionary.TryGetValue(mapId, out existingMap) &&
                (existingMap.SizeX != x || existingMap.SizeY != y || existingMap.ProgramsCount != programsCount))
                return;
            if(!_mapsDictionary.ContainsKey(mapId))
            {
                var newMap = new Map(mapId, programsCount, x, y);
                newMap.MapUpdated += Map_MapUpdated;
                _mapsDictionary.Add(mapId, newMap);
            }
            var data = new byte[x*y*programsCount];
            Array.Copy(bytes,4,data,0,x*y*programsCount);
            // SetBytes raises MapUpdated through Map_MapUpdated.
            _mapsDictionary[mapId].SetBytes(data);

        }

        private void Map_MapUpdated(Map map)
        {
            OnMapUpdated(map);
        }

        public Map GetMap(byte mapId)
        {
            // Throws KeyNotFoundException for an id that has not been received yet.
            return _mapsDictionary[mapId];
        }

        public event Action<Map> MapUpdated;
        protected virtual void OnMapUpdated(Map obj)
        {
            MapUpdated?.Invoke(obj);
        }
    }
}
