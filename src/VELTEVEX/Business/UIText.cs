/*
 * Localized interface string named by UITextName, with the same seven language columns as
 * OtherText and TowerText.
 */
namespace VELTEVEX.Business
{
    public class UIText
    {
        public UIText()
        {
        }

        public int UITextId { get; set; }
        public string UITextName { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFR { get; set; }
        public string TextPTBR { get; set; }
        public string TextJP { get; set; }
        public string TextKR { get; set; }
    }

}
