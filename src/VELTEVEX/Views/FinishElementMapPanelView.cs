namespace VELTEVEX.Views
{
    /// <summary>
    /// Shown when the boss of an element map is beaten, after ViewManager.ShowFinishMapPanel has
    /// submitted the damage and paid the rank reward; the player goes on by picking a map, as on
    /// the normal map's finish panel.
    /// </summary>
    public class FinishElementMapPanelView : FinishMapPanelView
    {
        public void OnBtnSelectMapClick()
        {
            OnContinueButtonClick();
        }
    }
}
