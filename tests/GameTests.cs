/*
 * Drives scene 1 through Commands.Run's text commands and reads the outcome from on-screen text,
 * stub component state, save files and the captured log. Each test starts in the game with three
 * lives, so a lost ball shows as "2 lives left". Score checks allow a point of slack because
 * pending scores grow with time.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game, scene 1, reached through the menu's Play button.</summary>
public class GameTests : Play
{
    /// <summary>
    /// xUnit builds a new instance for every test, so Play's constructor boots a fresh start before
    /// this press, and each test begins in the game rather than the menu.
    /// </summary>
    public GameTests() => Do("press Play");

    [Fact]
    public void ClickOrTapFiresOneBallUntilItIsResolved()
    {
        Do("click");
        Assert.Equal(1, Count<Bullet>());
        var sound = Get<AudioSource>("Cannon");
        Assert.Equal("cannonFireSFX", sound.clip.name);
        Assert.True(sound.isPlaying);
        // While the first ball is out, a second click and a tap both fire nothing; the Animator
        // stub stores animSpeed as the float's text, so a stopped cannon reads "0".
        Do("click", "tap");
        Assert.Equal(1, Count<Bullet>());
        Assert.Equal("0", Get<Animator>("Cannon").parameters["animSpeed"]);
        // By 5.1 seconds the ball has left play, as the count of 0 shows; the cannon animates
        // again and a tap alone fires the next ball.
        Do("wait 5.1");
        Assert.Equal(0, Count<Bullet>());
        Assert.Equal("1", Get<Animator>("Cannon").parameters["animSpeed"]);
        Do("tap");
        Assert.Equal(1, Count<Bullet>());
    }

    [Fact]
    public void BallThatRunsOutCostsALifeAndClearsThePendingScore()
    {
        Do("click", "wait 1");
        // One second after the shot, the pending score reads about 10, so it grows near ten a
        // second.
        Assert.InRange(Pending, 9, 11);
        // 1 + 4.1 seconds outlasts the ball, which then costs one of the three lives and drops the
        // pending score to "+0.0".
        Do("wait 4.1");
        Assert.Equal(0, Count<Bullet>());
        Assert.Equal("2 lives left", Text("LivesText"));
        Assert.Equal("+0.0", Text("PendingScore"));
        var sound = Get<AudioSource>("HitSound");
        Assert.Equal("ballDisappear", sound.clip.name);
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void WallsRecolourTheBallAndOtherHitsLeaveASplatter()
    {
        Do("click", "hit Ball Wall");
        var ball = Get<SpriteRenderer>("Ball");
        Assert.NotEqual(Color.white, ball.color);
        Assert.Equal("offWallSFX", Get<AudioSource>("Ball").clip.name);
        Assert.Equal(0, Count<Splat>());
        Do("hit Ball Platform");
        Assert.Equal("hitSFX", Get<AudioSource>("Ball").clip.name);
        Assert.Equal("trigger", Get<Animator>("Camera").parameters["Shake"]);
        Assert.Equal(ball.color, Get<SpriteRenderer>("Splat").color);
        Assert.Equal(ball.color, Get<ParticleSystem>("HitParticles").startColor);
        float height = Commands.Find("Hazard").transform.position.y;
        // The hazard's y is read before the splat enters it; after a move to y 2, the splat's y
        // still equals it, so a stuck splat keeps the hazard's height.
        Do("enter Splat Hazard", "move Splat 0.5 2");
        Assert.Equal(height, Commands.Find("Splat").transform.position.y);
    }

    [Fact]
    public void PlatformsRotateAndEachBounceAddsTenPercent()
    {
        Transform platform = Commands.Find("Platform").transform;
        float angle = platform.eulerAngles.z;
        // Pausing sets the time scale to 0, so the pending score holds still between reading it
        // and the bounce, which is still handled while paused.
        Do("click", "wait 1", "press Pause");
        Assert.NotEqual(angle, platform.eulerAngles.z);
        float before = Pending;
        Do("hit Ball Platform");
        // One bounce multiplies the pending score by 1.1, so about 10.0 becomes 11.0; the ±0.1
        // covers the single decimal that the score text shows.
        Assert.InRange(Pending, before * 1.1f - 0.1f, before * 1.1f + 0.1f);
    }

    [Fact]
    public void HazardCostsALifeAndMovingObjectsTurnBackAtTheWalls()
    {
        Do("click", "wait 1", "hit Ball Hazard");
        Assert.Equal("2 lives left", Text("LivesText"));
        Assert.Equal("+0.0", Text("PendingScore"));
        Assert.Equal("deathSFX", Get<AudioSource>("Hazard").clip.name);
        Assert.Equal(0, Count<Bullet>());
        Transform hazard = Commands.Find("Hazard").transform;
        float start = hazard.position.x;
        Do("wait 0.5");
        float turn = hazard.position.x;
        Do("hit Hazard Wall", "wait 0.5");
        // The product is negative only when the hazard moved one way in the first half second and
        // the other way after the wall hit; a leg with no movement gives 0 and fails too.
        Assert.True((turn - start) * (hazard.position.x - turn) < 0);
    }

    [Fact]
    public void GoalBanksThePendingScoreTakesTheBallsColourAndDisappears()
    {
        GameObject goal = Commands.Find("Goal");
        Do("click", "wait 1", "hit Ball Wall");
        Color colour = Get<SpriteRenderer>("Ball").color;
        float pending = Pending;
        Do("enter Ball Goal");
        Assert.InRange(Total, pending - 1, pending + 1);
        Assert.Equal(colour, goal.GetComponent<SpriteRenderer>().color);
        Assert.Equal("enterGoalSFX", Get<AudioSource>("EnterSound").clip.name);
        // 0.1 seconds after the ball enters, the goal is inactive and the ball is resolved, so the
        // click can fire again.
        Do("wait 0.1", "click");
        Assert.False(goal.activeSelf);
        Assert.Equal(1, Count<Bullet>());
    }

    [Fact]
    public void BallInAGoalsCastSlowsTimeAndLowersTheMusicUntilItEnds()
    {
        var music = Get<AudioSource>("Music");
        Do("click", "move Ball 1.5 3.5", "wait 0.4");
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(0.5f, music.pitch);
        // Another 0.7 seconds must bring the time scale back to 1 while the ball is still out; the
        // pitch is checked again only half a second after the ball enters the goal.
        Do("wait 0.7");
        Assert.Equal(1, Time.timeScale);
        Do("enter Ball Goal", "wait 0.5");
        Assert.Equal(1, music.pitch);
    }

    [Fact]
    public void ReachingEveryGoalGeneratesANewLevelAndEveryOtherLevelChangesTheScenery()
    {
        var background = Get<SpriteRenderer>("Background");
        GameObject firstGoal = Commands.Find("Goal");
        FinishLevel();
        // The first goal now compares equal to null, so it went when the next level was built, and
        // the new level has goals of its own.
        Assert.True(firstGoal == null);
        Assert.True(Count<Goal>() > 0);
        Assert.Equal("Sky1", background.sprite.name);
        FinishLevel();
        Assert.NotEqual("Sky1", background.sprite.name);
    }

    static void FinishLevel()
    {
        // The goal count is read once, before the loop; each pass fires, sends the ball into a
        // goal and waits 0.1 seconds so that the next click can fire.
        for (int goals = Count<Goal>(); goals > 0; goals--) Do("click", "enter Ball Goal", "wait 0.1");
    }

    [Fact]
    public void BallTakesACoinIntoTheBank()
    {
        GameObject coin = Commands.Find("Coin");
        Do("click", "enter Ball Coin");
        Assert.True(coin == null);
        Assert.Equal("{\"data_Coins\":1}", File.ReadAllText(SavePath("Bank")));
        Assert.Equal("1", Text("BankNoticeText"));
        Assert.Equal("coinPickUpSFX", Get<AudioSource>("Bank").clip.name);
        // The menu's bank has no sound, and still keeps a coin it is given.
        Do("press Pause", "press Home");
        // The saved coin makes the menu's balance 1, so this call brings it to 2, which is read
        // after the 0.1 second wait.
        PlayerBank.Instance.addCoin();
        Do("wait 0.1");
        Assert.Equal("2", Text("MenuCoins"));
    }

    [Fact]
    public void ScoreTierGivesAnExtraLife()
    {
        // 3.2 seconds in flight builds about 32 points, enough here for the first tier, whose
        // notice is a spawned copy named LifeNotice(Clone).
        Do("click", "wait 3.2", "enter Ball Goal", "wait 0.1");
        Assert.Equal("+1 life", Text("LifeNotice(Clone)"));
        Assert.Equal("oneUpSFX", Get<AudioSource>("ScoreSystem").clip.name);
        Do("click", "wait 5.1");
        Assert.Equal("3 lives left", Text("LivesText"));
    }

    [Fact]
    public void LosingTheLastLifeShowsTheScoreAndSavesANewBest()
    {
        Do("click", "wait 1", "enter Ball Goal");
        string total = Text("TotalScore");
        LoseAllLives();
        Assert.False(Shown("GUI"));
        Assert.Equal(0, Count<Goal>());
        Assert.Equal(total, Text("FinalScore"));
        Assert.Equal("Highscore: " + total, Text("HighScore"));
        Assert.Equal("New best!", Text("NewBest"));
        Assert.True(File.Exists(SavePath("HighScore")));
    }

    [Fact]
    public void ContinueAfterTheRewardedAdBringsTheLevelBackWithOneLife()
    {
        LoseAllLives();
        // The ad stub's rewarded video is watched, rewarded and closed inside Show, so the level
        // is back with one life as soon as the press returns.
        Do("press Continue");
        Assert.False(Shown("GameOverWindow"));
        Assert.Equal("1 life left", Text("LivesText"));
        Assert.True(Count<Goal>() > 0);
        Do("click");
        Assert.Equal(1, Count<Bullet>());
    }

    [Fact]
    public void PauseStopsTimeAndFiringUntilResume()
    {
        Do("press Pause", "click");
        Assert.Equal("Paused", Text("PauseWindow"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Count<Bullet>());
        Do("press Resume");
        Assert.Null(Text("PauseWindow"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsTheLevelAndHomeGoesBackToTheMenu()
    {
        Do("click", "wait 1", "enter Ball Goal", "press Pause", "press Restart");
        Assert.Equal("0", Text("TotalScore"));
        Assert.Equal("3 lives left", Text("LivesText"));
        // Restart is pressed while time is stopped at 0; both the reload and the trip home below
        // must leave the time scale at 1.
        Assert.Equal(1, Time.timeScale);
        Do("press Pause", "press Home");
        Assert.Equal("0", Text("MenuCoins"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void KeyPDeletesTheSavedHighScoreBankAndSkins()
    {
        Do("click", "enter Ball Coin");
        File.WriteAllText(SavePath("HighScore"), "{\"data_HighScore\":3}");
        File.WriteAllText(SavePath("Skin"), "{\"data_skinIndex\":[1]}");
        Do("key P");
        Assert.False(File.Exists(SavePath("HighScore")));
        Assert.False(File.Exists(SavePath("Bank")));
        Assert.False(File.Exists(SavePath("Skin")));
    }

    [Fact]
    public void AdButtonLoadsAndShowsTheInterstitial()
    {
        Do("press Ad");
        // The load line and the show line must be adjacent in the log, so the press shows the
        // interstitial right after loading it.
        Assert.Contains("interstitial ca-app-pub-3940256099942544/1033173712 loaded\nAds: interstitial ca-app-pub-3940256099942544/1033173712 shown", Log);
    }
}
