using UnityEngine;
using VELTEVEX.Business;

/// <summary>
/// Small UI helpers shared by the views and the user service.
/// </summary>
public static class CommonUIFunction
{
    /// <summary>
    /// "RRGGBB" without the '#', for rich-text tags such as "&lt;color=#{0}&gt;".
    /// </summary>
    public static string ColorToHex(Color color)
    {
        return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
    }

    private static int ToByte(float channel)
    {
        return (int)System.Math.Round(System.Math.Min(1f, System.Math.Max(0f, channel)) * 255f);
    }

    /// <summary>
    /// Sort key that lists the rarest towers first: Ultra, Legendary, Epic, Rare, Common, then
    /// any unknown rarity.
    /// </summary>
    public static int SortByRarity(string rarity)
    {
        switch (rarity)
        {
            case TowerRarity.Ultra:
                return 0;
            case TowerRarity.Legendary:
                return 1;
            case TowerRarity.Epic:
                return 2;
            case TowerRarity.Rare:
                return 3;
            case TowerRarity.Common:
                return 4;
            default:
                return 5;
        }
    }
}
