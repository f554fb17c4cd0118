/*
 * Row type of the enemy text table: each row holds one text of one enemy, with one property per
 * language.
 */
namespace VELTEVEX.Business
{
    /// <summary>
    /// Translated enemy text for one EnemyId, selected by EnemyTextType.
    /// </summary>
    public class EnemyText
    {
        public EnemyText()
        {
        }

        public int EnemyTextId { get; set; }
        public int EnemyId { get; set; }
        /// <summary>
        /// One EnemyId can have several rows, one for each text type.
        /// </summary>
        public string EnemyTextType { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFR { get; set; }
        public string TextPTBR { get; set; }
        public string TextJP { get; set; }
        public string TextKR { get; set; }
    }
}
