/*
 * Checks the main menu that each test's boot opens: its buttons, the coin balance from the Bank
 * save file, skin slots and the banner ad's log lines. Save files are written straight into the
 * test's folder, and a 0.1 second wait lets the menu pick them up before the checks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu, scene 0.</summary>
public class MenuTests : Play
{
    [Fact]
    public void PlayPlaysTheButtonSoundAndLoadsTheGame()
    {
        var sound = Get<AudioSource>("Menu");
        Do("press Play");
        Assert.Equal("buttonPress", sound.clip.name);
        Assert.True(sound.isPlaying);
        Assert.Equal("3 lives left", Text("LivesText"));
        Assert.Null(Text("MenuCoins"));
    }

    [Fact]
    public void BackgroundButtonChangesTheMenuBackground()
    {
        var background = Get<SpriteRenderer>("MenuBackground");
        // With the seeded Random, the ten presses give the same names on every run; all three menu
        // backgrounds must appear among them, and nothing else.
        var seen = Enumerable.Range(0, 10).Select(_ => { Do("press Background"); return background.sprite.name; }).Distinct();
        Assert.Equal(new[] { "MenuBG1", "MenuBG2", "MenuBG3" }, seen.OrderBy(n => n));
    }

    [Fact]
    public void QuitEndsTheStart()
    {
        // Run answers false for this press, and the Application stub's Quit has set Engine.Quit.
        Assert.False(Commands.Run("press Quit"));
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void CoinBalanceComesFromTheBankFile()
    {
        File.WriteAllText(SavePath("Bank"), "{\"data_Coins\":7}");
        Do("wait 0.1");
        Assert.Equal("7", Text("MenuCoins"));
        Assert.Equal("7", Text("ShopCoins"));
    }

    [Fact]
    public void BuyingASkinTakesItsCostAndSavesBankAndSkins()
    {
        File.WriteAllText(SavePath("Bank"), "{\"data_Coins\":7}");
        // Skin 1 costs 5, so 7 coins leave 2; the second press takes nothing more, and the button
        // is left marked Sold and disabled.
        Do("wait 0.1", "press BuySkin1", "press BuySkin1");
        Assert.Equal("2", Text("MenuCoins"));
        Assert.Equal("{\"data_Coins\":2}", File.ReadAllText(SavePath("Bank")));
        Assert.Equal("{\"data_skinIndex\":[1]}", File.ReadAllText(SavePath("Skin")));
        Assert.Equal("Sold", Text("BuySkin1"));
        Assert.False(Get<Button>("BuySkin1").interactable);
    }

    [Fact]
    public void BoughtSkinFillsASlotAndEquipPutsItOnTheBall()
    {
        File.WriteAllText(SavePath("Bank"), "{\"data_Coins\":7}");
        Assert.False(Shown("SlotIcon1"));
        Do("wait 0.1", "press BuySkin1", "wait 0.1");
        Assert.Equal("RedBall", Get<Image>("SlotIcon1").sprite.name);
        Assert.Equal("Equip", Text("Equip1"));
        Assert.False(Shown("SlotIcon2"));
        Do("press Equip1");
        Assert.Equal("RedBall", Get<Image>("BallIcon").sprite.name);
        Assert.Equal("Equipped", Text("Equip1"));
        // Back from the game, the new menu's slot still holds the skin.
        Do("press Play", "press Pause", "press Home", "wait 0.1");
        Assert.Equal("RedBall", Get<Image>("SlotIcon1").sprite.name);
    }

    [Fact]
    public void HomeScreenBannerIsShownHiddenAndDestroyed()
    {
        Assert.Contains("banner ca-app-pub-3940256099942544/6300978111 shown", Log);
        Do("press HideBanner");
        // Hide is followed at once by Destroy in the log, with no other line between them.
        Assert.Contains("6300978111 hidden\nAds: banner ca-app-pub-3940256099942544/6300978111 destroyed", Log);
        Do("press Play");
        Assert.Contains("Destroy Banner", Log);
    }
}
