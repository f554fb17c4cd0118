/*
 * Checks achievement progress through a freshly started GameSession: counts rise through gameplay
 * calls, stop at a per-type cap, and set the user's reward flag, and collecting a reward puts the
 * count back to 0. Both tests fetch each tracked achievement by its type string through Of and
 * keep the returned object, so later asserts see its amount change in place. The first test also
 * quits and reopens the same data folder to show that the amount and the flag are saved.
 */
using System.Linq;
using VELTEVEX.Business;
using VELTEVEX.Services;
using Xunit;

/// <summary>
/// J15 achievements.
/// </summary>
public class AchievementTests
{
    /// <summary>
    /// Single throws when no achievement, or more than one, has the given type, so a missing or
    /// duplicated type fails the test here.
    /// </summary>
    private static UserAchievement Of(IUserService us, string type)
    {
        return us.UserAchievementList.Single(x => x.Achievement.AchievementType == type);
    }

    [Fact]
    public void SummonsFillTheAchievementAndItsGemRewardIsCollectedAndSaved()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            UserAchievement summon = Of(us, "SummonCount");
            // Twelve summons, yet the amount reads 10: the last two pass the cap and are not
            // counted.
            for (int i = 0; i < 12; i++)
            {
                us.GachaTowerPiece("Orb", 0);
            }
            Assert.Equal(10, summon.Amount);
            Assert.True(us.UserData.HasAchievementReward);
            Assert.True(us.CanCollectUserAchievementReward(summon));
            // Quit saves and keeps the folder, so the next session on game.Folder starts from this
            // saved state.
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                IUserService saved = again.UserService;
                summon = Of(saved, "SummonCount");
                Assert.Equal(10, summon.Amount);
                Assert.True(saved.UserData.HasAchievementReward);
                saved.CollectUserAchievementReward(summon);
                // Collecting puts the amount back to 0, and with nothing else complete the flag
                // clears.
                Assert.Equal(0, summon.Amount);
                Assert.False(saved.UserData.HasAchievementReward);
                Assert.False(saved.CanCollectUserAchievementReward(summon));
            }
        }
    }

    [Fact]
    public void ProgressIsCappedPerTypeAndStartsAgainAfterCollecting()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            UserAchievement kill = Of(us, "KillEnemy");
            us.UpdateAchievementAmount("KillEnemy", 99);
            // At 99 the reward is not yet collectible and no flag is raised.
            Assert.False(us.CanCollectUserAchievementReward(kill));
            Assert.False(us.UserData.HasAchievementReward);
            us.UpdateAchievementAmount("KillEnemy", 150);
            // The amount stops at 100, whether the 150 adds to the earlier 99 or replaces it.
            Assert.Equal(100, kill.Amount);
            Assert.True(us.UserData.HasAchievementReward);
            // Progress is kept per type: raising KillEnemy leaves WatchVideo at 0.
            Assert.Equal(0, Of(us, "WatchVideo").Amount);

            us.CompleteWave();
            Assert.Equal(1, Of(us, "CompleteWave").Amount);

            us.CollectUserAchievementReward(kill);
            Assert.False(us.UserData.HasAchievementReward);
            // After collecting, the count starts again from 0, and reaching 100 a second time
            // makes the reward collectible again.
            us.UpdateAchievementAmount("KillEnemy", 100);
            Assert.True(us.CanCollectUserAchievementReward(kill));
            Assert.True(us.UserData.HasAchievementReward);
        }
    }
}
