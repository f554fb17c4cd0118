/*
 * String constants for seven language codes; each value equals its constant's name, so zhTW holds
 * "zhTW".
 */
namespace VELTEVEX.Business
{
    public class Language
    {
        public const string EN = "EN";
        public const string zhTW = "zhTW";
        public const string zhCN = "zhCN";
        public const string FR = "FR";
        public const string PTBR = "PTBR";
        public const string KR = "KR";
        public const string JP = "JP";
    }
}
