/*
 * Groups per-program cell data under one map id; ProgramsData starts empty and can only be
 * replaced from inside the class.
 */
using System.Collections.Generic;

namespace Model
{
    public class MapData
    {
        public int MapId { get; set; }
        public List<ProgramMapData> ProgramsData { get; private set; }
        public MapData()
        {
            ProgramsData = new List<ProgramMapData>();
        }
    }
}
