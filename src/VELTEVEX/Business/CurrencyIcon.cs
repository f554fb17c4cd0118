namespace VELTEVEX.Business
{
    /// <summary>
    /// Names the UI atlas sprite of a currency, the same way the views name it for bonus, offer
    /// and upgrade costs: Coin gives "icon_coin", PowerStone "icon_powerstone".
    /// </summary>
    public class CurrencyIcon
    {
        public static string GetIconName(string currencyType)
        {
            return "icon_" + currencyType.ToLower();
        }
    }
}
