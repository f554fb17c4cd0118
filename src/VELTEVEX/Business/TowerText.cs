/*
 * Localized tower text. Each row ties a TowerId and a TowerTextType string to the same seven
 * language columns the other text records use.
 */
namespace VELTEVEX.Business
{
    public class TowerText
    {
        public TowerText()
        {
        }

        public int TowerTextId { get; set; }
        public int TowerId { get; set; }
        public string TowerTextType { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFR { get; set; }
        public string TextPTBR { get; set; }
        public string TextJP { get; set; }
        public string TextKR { get; set; }
    }

    /// <summary>
    /// String values for TowerText.TowerTextType, covering the tower's own name and description and
    /// those of its attack and skill.
    /// </summary>
    public class TowerTextType
    {
        public const string Name = "Name";
        public const string Description = "Description";
        public const string TowerAttackDescription = "TowerAttackDescription";
        public const string TowerSkillName = "TowerSkillName";
        public const string TowerSkillDescription = "TowerSkillDescription";
    }

}
