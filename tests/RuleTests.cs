/*
 * Checks edge rules behind play, mostly from the game after a Play press, and reads private fields
 * through reflection where no text shows them. Save files are written by hand to set up balances,
 * ties and missing data, and the ad stub is driven directly to make the rewarded video fail.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that play rests on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void TooFewCoinsLogsNoMoneyAndChangesNothing()
    {
        File.WriteAllText(SavePath("Bank"), "{\"data_Coins\":7}");
        // Skin 2 is priced at 20 coins, above the 7 saved, so the purchase is refused through
        // Debug.LogError and no Skin file is written.
        Do("wait 0.1", "press BuySkin2");
        Assert.Contains("Error: No Money", Log);
        Assert.Equal("7", Text("MenuCoins"));
        Assert.Equal("20 Coins", Text("BuySkin2"));
        Assert.False(File.Exists(SavePath("Skin")));
    }

    [Fact]
    public void ScoreTierDoublesTheRateAndRaisesTheNextThresholdToForty()
    {
        // After the first tier, one second in flight gives about 20 pending, twice the roughly 10
        // a second seen before it.
        Do("press Play", "click", "wait 3.2", "enter Ball Goal", "click", "wait 1");
        Assert.InRange(Pending, 19, 21);
        Do("enter Ball Goal", "wait 0.1");
        Assert.Equal("4 lives left", Text("LivesText"));
        Do("click", "wait 5.1");
        Assert.Equal("3 lives left", Text("LivesText"));
    }

    [Fact]
    public void TieWithTheHighScoreIsANewBestAndALowerScoreIsNot()
    {
        Do("press Play", "click", "wait 1", "enter Ball Goal");
        float score = Field<float>(ScoreSystem.Instance, "finalScore");
        // The "R" format writes the float so that it reads back exactly, which makes the saved
        // best an exact tie with the final score.
        File.WriteAllText(SavePath("HighScore"), "{\"data_HighScore\":" + score.ToString("R", CultureInfo.InvariantCulture) + "}");
        LoseAllLives();
        Assert.Equal("New best!", Text("NewBest"));
        File.WriteAllText(SavePath("HighScore"), "{\"data_HighScore\":" + (score + 1).ToString("R", CultureInfo.InvariantCulture) + "}");
        Do("wait 0.1");
        Assert.Null(Text("NewBest"));
        // After 0.1 seconds, the screen shows the saved best times ten with no decimals: a best of
        // 2.5 reads "Highscore: 25".
        Assert.Equal("Highscore: " + ((score + 1) * 10).ToString("0"), Text("HighScore"));
    }

    [Fact]
    public void ContinueLimitDisablesTheContinueButton()
    {
        Do("press Play");
        for (int continues = 0; continues < 2; continues++)
        {
            // The first two game overs still offer Continue; the third disables it, hides the ad
            // icon, and a press leaves the game-over window up.
            LoseAllLives();
            Assert.True(Get<Button>("Continue").interactable);
            Do("press Continue");
        }
        LoseAllLives();
        Assert.False(Get<Button>("Continue").interactable);
        Assert.False(Shown("ContinueAdIcon"));
        Do("press Continue");
        Assert.True(Shown("GameOverWindow"));
    }

    [Fact]
    public void RewardedAdThatFailsToLoadEndsNoGameAndContinueFindsNoAd()
    {
        // The failed load runs once in the menu and once after the game has started, where the
        // failure must neither end the game nor cost a life.
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), "");
        Do("press Play");
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), "");
        Do("wait 0.1");
        Assert.False(Shown("GameOverWindow"));
        Assert.Equal("3 lives left", Text("LivesText"));
        LoseAllLives();
        Do("press Continue");
        Assert.Contains("Rewarded ad not loaded", Log);
        Assert.True(Shown("GameOverWindow"));
    }

    [Fact]
    public void RandomizeDrawsCountsFromTheActiveLayoutsSpawnPoints()
    {
        Do("press Play");
        var generator = ProceduralGenerationSystem.Instance;
        // Sixty draws from the seeded Random must show every value of each range and none outside
        // it, since the distinct values are compared in full.
        var draws = Enumerable.Range(0, 60).Select(_ =>
        {
            generator.Randomize();
            return new[] { generator.goalCount, Field<int>(generator, "platformCount"),
                           Field<int>(generator, "harmfulCount"), Field<int>(generator, "coinCount") };
        }).ToList();
        // Three spawn points of each kind: goals and platforms 1 or 2, hazards and coins 0 to 2.
        Assert.Equal(new[] { 1, 2 }, draws.Select(d => d[0]).Distinct().OrderBy(n => n));
        Assert.Equal(new[] { 1, 2 }, draws.Select(d => d[1]).Distinct().OrderBy(n => n));
        Assert.Equal(new[] { 0, 1, 2 }, draws.Select(d => d[2]).Distinct().OrderBy(n => n));
        Assert.Equal(new[] { 0, 1, 2 }, draws.Select(d => d[3]).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void MissingSaveFilesGiveNullAndLogWhereTheyWereSought()
    {
        Assert.Null(SavingSystem.LoadBank());
        Assert.Null(SavingSystem.LoadSkin());
        Assert.Null(SavingSystem.LoadData());
        Assert.Contains("Error: Save file not found in: " + SavePath("HighScore"), Log);
    }

    [Fact]
    public void HazardTriggerRemovesTheBallWithoutCostingALife()
    {
        // Entering the hazard, rather than hitting it, takes the ball away with the lives still at
        // three, and the next click fires.
        Do("press Play", "click", "wait 0.5", "enter Ball Hazard");
        Assert.Equal(0, Count<Bullet>());
        Assert.Equal("3 lives left", Text("LivesText"));
        Do("click");
        Assert.Equal(1, Count<Bullet>());
    }
}
