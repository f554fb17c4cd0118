/*
 * Data records for localized text. Each OtherText row carries one string per supported language,
 * and OtherTextType lists the values its OtherTextType property is expected to hold. Nothing
 * checks the property against that list, so a misspelled type is stored as is.
 */
namespace VELTEVEX.Business
{
    public class OtherText
    {
        public OtherText()
        {
        }

        public int OtherTextId { get; set; }
        public string OtherTextType { get; set; }
        public int ReferenceId { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFR { get; set; }
        public string TextPTBR { get; set; }
        public string TextJP { get; set; }
        public string TextKR { get; set; }
    }

    /// <summary>
    /// Inside OtherText the name OtherTextType resolves to the string property, so code there must
    /// qualify this class to reach these constants.
    /// </summary>
    public class OtherTextType
    {
        public const string PlayerSkillName = "PlayerSkillName";
        public const string PlayerSkillDescription = "PlayerSkillDescription";
        public const string MapName = "MapName";
        public const string SalesmanOfferDescription = "SalesmanOfferDescription";
        public const string SalesmanOfferDialog = "SalesmanOfferDialog";
        public const string BonusDescription = "BonusDescription";
        public const string BonusDialog = "BonusDialog";
        public const string StoreProductName = "StoreProductName";
        public const string StoreProductDescription = "StoreProductDescription";
        public const string AchievementName = "AchievementName";
        public const string AchievementDescription = "AchievementDescription";
    }

}
