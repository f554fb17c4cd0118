using UnityEngine;

/// <summary>
/// The game's palette: rarity frames, currency amounts, text outlines of the button states and
/// the HUD auto button.
/// </summary>
public static class GameColor
{
    // Rarity banners and frames
    public static readonly Color Common = new Color32(160, 160, 160, 255);
    public static readonly Color Rare = new Color32(58, 140, 230, 255);
    public static readonly Color Epic = new Color32(160, 80, 220, 255);
    public static readonly Color Legendary = new Color32(245, 170, 30, 255);
    public static readonly Color Ultra = new Color32(230, 60, 70, 255);

    // Level badge backgrounds, darker than the banner
    public static readonly Color CommonLevelBackground = new Color32(100, 100, 100, 255);
    public static readonly Color RareLevelBackground = new Color32(30, 85, 160, 255);
    public static readonly Color EpicLevelBackground = new Color32(100, 40, 150, 255);
    public static readonly Color LegendaryLevelBackground = new Color32(170, 105, 10, 255);
    public static readonly Color UltraLevelBackground = new Color32(150, 30, 40, 255);

    // Foreground art over the banner, lighter than the banner
    public static readonly Color CommonForeground = new Color32(215, 215, 215, 255);
    public static readonly Color RareForeground = new Color32(150, 200, 250, 255);
    public static readonly Color EpicForeground = new Color32(210, 160, 245, 255);
    public static readonly Color LegendaryForeground = new Color32(255, 220, 130, 255);
    public static readonly Color UltraForeground = new Color32(255, 150, 150, 255);

    // Currency amounts
    public static readonly Color Coin = new Color32(255, 210, 60, 255);
    public static readonly Color Gem = new Color32(90, 220, 120, 255);
    public static readonly Color Orb = new Color32(110, 190, 255, 255);
    public static readonly Color PowerStone = new Color32(255, 120, 60, 255);

    // Text outlines of blue, green and grey buttons
    public static readonly Color BlueOutline = new Color32(25, 80, 150, 255);
    public static readonly Color GreenOutline = new Color32(30, 110, 40, 255);
    public static readonly Color GreyOutline = new Color32(80, 80, 80, 255);

    // HUD auto button text
    public static readonly Color AutoOn = new Color32(255, 255, 255, 255);
    public static readonly Color AutoOff = new Color32(150, 150, 150, 255);
}
