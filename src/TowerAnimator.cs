/// <summary>
/// Tower skeleton animator that loads per-tower skeleton data from Resources, chooses the normal or
/// epiphany skin, and starts a looping animation; SetTowerSkin switches skins afterwards.
/// </summary>
public class TowerSkinType
{
    public const string Normal = "normal";
    public const string Epiphany = "epiphany";
}

public class TowerAnimator : SkeletonAnimator
{
    public void Init(int towerId, string animation, bool epiphany = false)
    {
        // towerId 3 loads Animations/SkeletonData/Tower/tower_3_SkeletonData.
        this.Init("Animations/SkeletonData/Tower/tower_" + towerId +
            "_SkeletonData", epiphany ? TowerSkinType.Epiphany : TowerSkinType.Normal);
        
        this.PlayAnimation(animation, true);
    }

    public void SetTowerSkin(bool epiphany)
    {
        this.SetSkin(epiphany ? TowerSkinType.Epiphany : TowerSkinType.Normal);
    }

}
