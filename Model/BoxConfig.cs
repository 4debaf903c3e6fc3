/*
 * Holds one box's settings: a file version that defaults to 1, its list of map data, the throttle
 * block settings, and the box and schema ids.
 */
using System.Collections.Generic;

namespace Model
{
    public class BoxConfig
    {
        public BoxConfig()
        {
            MapsDatas = new List<MapData>();
            FileVersion = 1;
            // Built here so ThrottleBlockConfig is not null on a freshly built instance.
            ThrottleBlockConfig = new ThrottleBlockConfig();
        }
        public int FileVersion { get; set; }
        public List<MapData> MapsDatas { get; set; }
        public ThrottleBlockConfig ThrottleBlockConfig { get; set; }
        public int BoxId { get; set; }
        public int SchemaId { get; set; }
    }
}
