using VELTEVEX.Business;

namespace VELTEVEX.Views
{
    /// <summary>
    /// The treasure chest beside the player; it is carried off (TransitionOut) when a wave is lost.
    /// </summary>
    public class TreasureChestView : BaseView
    {
        public TreasureChestAnimator TreasureChestAnimator;

        /// <summary>
        /// Until the first tutorial waves are done the chest stays hidden: the player throws it in
        /// (PlayerView, event chest_throw), which plays TransitionIn.
        /// </summary>
        public void Init()
        {
            TreasureChestAnimator.InitWithAnimation(UserService.IsTutorialFinished(Tutorial.Wave3LikeBubble)
                ? TreasureChestAnimationType.Idle
                : TreasureChestAnimationType.None);
        }
    }
}
