/*
 * Defines string constants for tutorial tracking: three action states and the names of tutorial
 * steps, grouped under wave 1, wave 2, wave 3 and skill upgrade. Each constant's value is spelled
 * the same as its identifier, so a stored string compares equal to the constant with the matching
 * name. UserTutorial re-exposes the three action states as its own constants and holds a tutorial
 * name and an action type as plain strings.
 */
namespace VELTEVEX.Business
{
    // All Tutorial action type
    public class TutorialActionType
    {
        /// <summary>
        /// Values meant for UserTutorial.ActionType, which holds one of these strings for each
        /// tutorial record.
        /// </summary>
        public const string None = "None";
        public const string Started = "Started";
        public const string Finished = "Finished";
    }

    // All Tutorial name
    public class Tutorial
    {
        // Wave 1
        public const string Wave1Bubble = "Wave1Bubble";
        /// <summary>
        /// Wave 1 step names; together with Wave1Bubble there are eleven, one more than wave 3
        /// because of RestoreObstacle.
        /// </summary>
        public const string Wave1LightBulb = "Wave1LightBulb";
        public const string Wave1RestoreObstacle = "Wave1RestoreObstacle";
        public const string Wave1OrbBubble = "Wave1OrbBubble";
        public const string Wave1OrbButton = "Wave1OrbButton";
        public const string Wave1Gacha = "Wave1Gacha";
        public const string Wave1OpenEdit = "Wave1OpenEdit";
        public const string Wave1SelectTowerSlot = "Wave1SelectTowerSlot";
        public const string Wave1AssignTower = "Wave1AssignTower";
        public const string Wave1CloseEdit = "Wave1CloseEdit";
        public const string Wave1LikeBubble = "Wave1LikeBubble";

        // Wave 2
        public const string Wave2Bubble = "Wave2Bubble";
        /// <summary>
        /// Wave 2 step names cover upgrading and skill casting rather than the orb, gacha and slot
        /// assignment names used in waves 1 and 3.
        /// </summary>
        public const string Wave2LightBulb = "Wave2LightBulb";
        public const string Wave2UpgradeBubble = "Wave2UpgradeBubble";
        public const string Wave2OpenEdit = "Wave2OpenEdit";
        public const string Wave2UpgradeButton = "Wave2UpgradeButton";
        public const string Wave2CloseEdit = "Wave2CloseEdit";
        public const string Wave2LikeBubble = "Wave2LikeBubble";
        public const string Wave2ExclamationBubble = "Wave2ExclamationBubble";
        public const string Wave2SkillLightBulb = "Wave2SkillLightBulb";
        public const string Wave2SkillBubble = "Wave2SkillBubble";
        public const string Wave2SkillButton = "Wave2SkillButton";
        public const string Wave2SkillCast = "Wave2SkillCast";

        // Wave 3
        public const string Wave3Bubble = "Wave3Bubble";
        /// <summary>
        /// Wave 3 repeats the wave 1 suffixes, from Bubble to LikeBubble, except RestoreObstacle.
        /// </summary>
        public const string Wave3LightBulb = "Wave3LightBulb";
        public const string Wave3OrbBubble = "Wave3OrbBubble";
        public const string Wave3OrbButton = "Wave3OrbButton";
        public const string Wave3Gacha = "Wave3Gacha";
        public const string Wave3OpenEdit = "Wave3OpenEdit";
        public const string Wave3SelectTowerSlot = "Wave3SelectTowerSlot";
        public const string Wave3AssignTower = "Wave3AssignTower";
        public const string Wave3CloseEdit = "Wave3CloseEdit";
        public const string Wave3LikeBubble = "Wave3LikeBubble";

        // Upgrade Skill
        public const string UpgradeSkillCoinBubble = "UpgradeSkillCoinBubble";
        /// <summary>
        /// Skill-upgrade step names carry no wave number, unlike the three groups above.
        /// </summary>
        public const string UpgradeSkillLightBulb = "UpgradeSkillLightBulb";
        public const string UpgradeSkillBubble = "UpgradeSkillBubble";
        public const string UpgradeSkillOpenMenu = "UpgradeSkillOpenMenu";
        public const string UpgradeSkillButton = "UpgradeSkillButton";
        public const string UpgradeSkillCloseMenu = "UpgradeSkillCloseMenu";
        public const string UpgradeSkillLikeBubble = "UpgradeSkillLikeBubble";
    }
}
