/*
 * Tower definition record with two lazily cached display values, plus the string constant sets its
 * properties hold: TowerRarity for Rarity, TowerType for TowerType, and GachaLevelBonusType and
 * BlockGachaType for the like-named properties. The UnityEngine import serves the Color and
 * Color32 types of the glow color.
 */
using UnityEngine;

namespace VELTEVEX.Business
{
    public class Tower
    {
        public const string Common = TowerRarity.Common;
        public const string Rare = TowerRarity.Rare;
        public const string Epic = TowerRarity.Epic;
        public const string Legendary = TowerRarity.Legendary;
        public const string Ultra = TowerRarity.Ultra;
        /// <summary>
        /// These are qualified because inside this class TowerType is the string property. Normal
        /// and AttBuff have no alias here.
        /// </summary>
        public const string Buff = VELTEVEX.Business.TowerType.Buff;
        public const string Special = VELTEVEX.Business.TowerType.Special;

        public Tower()
        { }

        public int TowerId { get; set; }
        public string TowerType { get; set; }
        public string GachaLevelBonusType { get; set; }
        public string GrowthType { get; set; }
        public string Rarity { get; set; }
        public int GachaWeight { get; set; }
        public string BlockGachaType { get; set; }
        public string Element { get; set; }
        public bool IgnorePowerStone { get; set; }


        /// <summary>
        /// Returns true only for "Normal" and "AttBuff", compared as exact literals matching those
        /// TowerType constants. Buff, Special, null or any other value gives false.
        /// </summary>
        public bool CanAttack()
        {
             return TowerType == "Normal" || TowerType == "AttBuff";
        }

        /// <summary>
        /// Null marks the name as not yet built. The name is formatted once from TowerId, so
        /// changing TowerId after the first read keeps the old name; for example, TowerId 7 gives
        /// icon_ultracurrency_7.
        /// </summary>
        private string _ultraStoneSpriteName = null;
        public string UltraStoneSpriteName {
            get {
                if( _ultraStoneSpriteName == null ) {
                    _ultraStoneSpriteName = string.Format(@"icon_ultracurrency_{0}", this.TowerId);
                }
                return _ultraStoneSpriteName;
            }
        }

        /// <summary>
        /// Zero alpha marks the color as not yet computed. Every value the getter assigns is fully
        /// opaque, so the choice is made on the first read and then returned from the cache.
        /// </summary>
        private Color _ultraGlowColor = new Color(1f, 1f, 1f, 0f);
        public Color UltraGlowColor {
            get {
                if(_ultraGlowColor.a <= 0f)
                {
                    // Ids 33 and 34 get their own fixed colors. Color32 converts to Color by
                    // dividing each component by 255, so alpha 255 becomes 1 and the cache check
                    // passes from then on.
                    if (this.TowerId == 33)
                    {
                        _ultraGlowColor = new Color32(228, 66, 82, 255);
                    }
                    else if (this.TowerId == 34)
                    {
                        _ultraGlowColor = new Color32(23, 220, 251, 255);
                    }
                    else
                    {
                        _ultraGlowColor = Color.white;
                    }
                }
                return _ultraGlowColor;
            }
        }
    }

    public class TowerRarity
    {
        public const string Common = "Common";
        public const string Rare = "Rare";
        public const string Epic = "Epic";
        public const string Legendary = "Legendary";
        public const string Ultra = "Ultra";
    }

    public class TowerType
    {
        public const string Normal = "Normal";
        public const string Buff = "Buff";
        public const string Special = "Special";
        public const string AttBuff = "AttBuff";
    }

    public class GachaLevelBonusType
    {
        public const string Attack = "Attack";
        public const string Speed = "Speed";
        public const string Skill = "Skill";
        public const string SkillDuration = "SkillDuration";
    }

    public class BlockGachaType
    {
        public const string Bundle = "Bundle";
        public const string FinishMap = "FinishMap";
        public const string BundleOrFinishMap = "BundleOrFinishMap";
    }
}
