/*
 * Groups a map type with one map id per difficulty. The constructor fixes the group id and type,
 * and AssignMapId fills the Normal or Hard slot afterwards, so both ids read 0 until they are
 * assigned.
 */
namespace VELTEVEX.Business
{
    public class MapGroup
    {  
        public MapGroup(int mapGroupId, string mapType)
        {
            MapGroupId = mapGroupId;
            MapType = mapType;
        }

        public int MapGroupId { get; private set; }
        public string MapType { get; private set; }
        public int NormalMapId { get; private set; }
        public int HardMapId { get; private set; }

        /// <summary>
        /// The match is exact and case-sensitive: "Normal" sets NormalMapId, "Hard" sets HardMapId,
        /// and any other level, null included, is ignored. A second call for the same level
        /// overwrites the first.
        /// </summary>
        public void AssignMapId (int mapId, string mapLevel)
        {
            if (mapLevel == "Normal")
            {
                NormalMapId = mapId;
            }
            else if (mapLevel == "Hard")
            {
                HardMapId = mapId;
            }
        }
    }

}
