namespace VELTEVEX.Business
{
    /// <summary>
    /// Static map definition; maps of one MapGroupId are its levels (MapLevel).
    /// </summary>
    public class Map
    {
        /// <summary>
        /// The MapType of the element maps.
        /// </summary>
        public const string Element = "Element";

        public Map()
        {
        }

        public int MapId { get; set; }
        public int MapGroupId { get; set; }
        public string MapLevel { get; set; }
        public int UnlockMapId { get; set; }
        public string MapType { get; set; }
        public int BossEnemyId { get; set; }
        public int RewardTowerId { get; set; }
        public string MapImage { get; set; }
    }
}
