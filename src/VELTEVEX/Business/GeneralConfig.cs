/*
 * Row type of the general configuration table: a string key with a float value. The code refers to
 * keys through the constants below, which are the strings IUserService.GetGeneralConfig(string
 * key) takes.
 */
namespace VELTEVEX.Business
{
    /// <summary>
    /// One key and value of the general configuration. The constants below are keys, and currency
    /// names; each value equals its name.
    /// </summary>
    public class GeneralConfig
    {
        /// <summary>
        /// Coin, Gem and Orb have the same values as Bonus's constants of those names, so one
        /// string works in both.
        /// </summary>
        public const string Coin = "Coin";
        public const string Gem = "Gem";
        public const string Orb = "Orb";
        public const string PowerStone = "PowerStone";
        public const string DuplicateCoinCommon = "DuplicateCoinCommon";
        public const string DuplicateCoinRare = "DuplicateCoinRare";
        public const string DuplicateCoinEpic = "DuplicateCoinEpic";
        public const string DuplicateCoinLegendary = "DuplicateCoinLegendary";
        public const string GemGachaUniqueCount = "GemGachaUniqueCount";
        public const string OrbGachaUniqueCount = "OrbGachaUniqueCount";
        public const string PowerStoneMaxLevel = "PowerStoneMaxLevel";
        public const string PowerStoneMultiplier = "PowerStoneMultiplier";
        public const string RemoveTowerMin = "RemoveTowerMin";
        public const string RemoveTowerMax = "RemoveTowerMax";
        public const string RemoveTowerAdvMin = "RemoveTowerAdvMin";
        public const string RemoveTowerAdvMax = "RemoveTowerAdvMax";

        public GeneralConfig()
        {
        }

        public int GeneralConfigId { get; set; }
        public string Key { get; set; }
        /// <summary>
        /// The value is stored as a float even for counts and levels such as PowerStoneMaxLevel,
        /// and IUserService.GetPowerStoneMaxLevel answers an int.
        /// </summary>
        public float Value { get; set; }
    }
}
