/*
 * Drives the game's menus end to end through the WorldTest helpers. Each test boots the world with
 * Start, often after first changing its data, save file or purchase approvals. It then issues text
 * commands such as "click X", "wait N" or "slide X v" through Run and checks the screen dump from
 * Screen or the console text from Output, along with the managers' singleton state. Restart and
 * EngineHost.Reset followed by Start stand in for a later launch, so persisted values are checked
 * after a reload.
 */
using System.IO;
using System.Linq;
using TORRORIX.InApp;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : WorldTest
{
    [Fact]
    public void BootCreatesTheManagersBuildsProgressAndWritesTheDefaultSave()
    {
        Start();

        Assert.True(GameManager.Instance && GUIManager.Instance && AdsManager.Instance && BotManager.Instance && PlayerManager.Instance
            && ShopManager.Instance && WeaponManager.Instance && AudioManager.Instance && DataManager.Instance);
        // Chapters come in ID order 1, 2, 3 with only chapter 2 open; the later menu tests rely on
        // this when they click Chapter 2 and expect the other two to show as locked.
        Assert.Equal(new[] { "1", "2", "3" }, GameManager.Instance.gameProgress.Select(m => m.ID));
        Assert.Equal(new[] { true, false, true }, GameManager.Instance.gameProgress.Select(m => m.locked));
        Assert.Equal(new[] { "tusks_5000", "tusks_15000", "tusks_30000", "remove_ads" }, ShopManager.Instance.bonuses.Select(b => b.data.ID));
        Assert.Equal("spear", ShopManager.Instance.selected.data.ID);
        // The save file already exists right after Start, with no play or pause in between.
        Assert.True(File.Exists(Path.Combine(dataPath, "Data.dat")));
        // A fresh game holds 100 tusks, the figure that the shop, store and save tests count from.
        Assert.Contains("text Score: 100", Screen());
    }

    [Fact]
    public void MenuScreensGoForwardAndBackAndOverlaysOpenAndClose()
    {
        Start();
        Run("click Play");
        Assert.Contains("button Chapter 2 / Brown bear", Screen());
        Run("click Back");
        Assert.Contains("button Play", Screen());
        Run("click Settings");
        Assert.Contains("slider Music: 1", Screen());
        // Close only hides the settings overlay, so its slider line leaves the screen dump.
        Run("click Close");
        Assert.DoesNotContain("slider Music: 1", Screen());
    }

    [Fact]
    public void StoryCardsShowTheirLocksAndChoosingOneOpensItsLevels()
    {
        Start();
        Run("click Play");
        string[] screen = Screen();
        Assert.Contains("button Chapter 1 / Coming soon (locked) [lock]", screen);
        Assert.Contains("button Chapter 3 / Polar bear (locked) [lock]", screen);

        // A locked chapter answers with a message in the output and does not open; the next click
        // still finds Chapter 2 on the same screen.
        Assert.Contains("Chapter 3 is locked", Output("click Chapter 3"));
        Run("click Chapter 2");

        Assert.Equal("2", GameManager.Instance.CurrentMode);
        Assert.Contains("button Level 1", Screen());

        // With chapter 3 as the only status passed, chapter 1's panel is hidden and chapter 3's is
        // shown, so panels missing from the list are hidden.
        GUIManager.Instance.storySelection.UpdateSelection(new[] { new TORRORIX.UI.StoryUIStatus { ID = "3" } });
        Assert.False(GUIManager.Instance.storySelection.GetPanel("1").gameObject.activeSelf);
        Assert.True(GUIManager.Instance.storySelection.GetPanel("3").gameObject.activeSelf);
    }

    [Fact]
    public void LevelCardsFocusTheHighestOpenLevelAndStartTheGame()
    {
        Start();
        PlayTutorialLevel();
        Throw();
        // After the tutorial hunt is won with a head hit, chapter 2 shows level 2 open and level 3
        // locked.
        Run("hit Head", "wait 3", "click Menu", "wait 1", "click Chapter 2");

        string[] screen = Screen();
        Assert.Contains("button Level 2", screen);
        Assert.Contains("button Level 3 (locked) [lock]", screen);
        // 1 is the index of Level 2 among the level cards counted from 0, the highest level that
        // is open.
        Assert.Equal(1, GUIManager.Instance.levelSelection.scrollablePanel.TargetObjectOnEnable);
        Run("click Level 2", "wait 0.1");
        Assert.Equal("Timed Hunt", MissionController.Instance.mission.name);
    }

    [Fact]
    public void ShopSellsAWeaponForItsCostOrSaysHowManyTusksAreMissing()
    {
        Start();
        Run("click Shop", "click Knife");
        // The knife costs 150 and the player holds 100, hence 50 short; after AddScore(100) the
        // 200 tusks cover it and leave 50.
        Assert.Contains("text Question: Need 50 more tusks", Screen());

        ShopManager.Instance.AddScore(100);
        Run("click OK", "click Knife");
        Assert.Contains("text Question: Do you want to buy Knife for 150 tusks?", Screen());
        Run("click Yes");

        Assert.Equal(50, ShopManager.Instance.Score);
        // Buying equips the knife at once, and clicking the owned spear switches back with no
        // purchase prompt.
        Assert.Contains("button Knife / 15 [selected]", Screen());
        Run("click Spear");
        Assert.Contains("button Spear / 10 [selected]", Screen());

        // Select takes effect for the bought knife, but for the unbought axe the knife stays
        // selected, and the item order does not change.
        WeaponManager.Instance.Select("knife");
        WeaponManager.Instance.Select("axe");
        Assert.Equal("knife", ShopManager.Instance.selected.data.ID);
        Assert.Equal(new[] { "spear", "knife", "axe" }, ShopManager.Instance.items.Select(i => i.data.ID));
    }

    [Fact]
    public void AFreshGameWhoseDataSelectsNoWeaponShowsTheFirstSelectedThrowsItAndSaves()
    {
        ((InitialUserData)Resources.Load("Content/Initial User Data")).weaponInfo[0].selected = false;
        Start();
        Run("click Shop");
        Assert.Contains("button Spear / 10 [selected]", Screen());
        Run("click Back");
        PlayTutorialLevel();
        Assert.StartsWith("Spear", Object.FindObjectOfType<HunterController>().weapon.name);
        Run("quit");
    }

    [Fact]
    public void InAppStoreSellsOnlyWhatTheStoreApprovesAndRemovedAdsStayRemoved()
    {
        Start();
        // Without an approval the store declines the purchase, so the score stays at 100.
        Run("click Store", "click 5000 tusks", "click Yes");
        Assert.Equal(100, ShopManager.Instance.Score);

        UnityPurchasing.Approve("tusks_5000");
        Run("click 5000 tusks", "click Yes");
        // Once approved, the pack adds 5000 to the 100 already held.
        Assert.Equal(5100, ShopManager.Instance.Score);
        Assert.Contains("You have purchased 5000 tusks!", Output("screen"));

        UnityPurchasing.Approve("remove_ads");
        Run("click OK", "click Remove ads", "click Yes");
        Assert.False(AdsManager.Instance.advertisementOn);
        // A second purchase of ad removal is refused with a message, and ads stay off after
        // Restart.
        Run("click OK", "click Remove ads");
        Assert.Contains("text Question: You have already purchased this item!", Screen());
        Restart();
        Assert.False(AdsManager.Instance.advertisementOn);
    }

    [Fact]
    public void InAppStoreThatIsNotInitializedSaysSoAndClosesTheStore()
    {
        Start();
        // With the in-app manager marked Failed, the store shows an error instead of its product
        // list.
        ShopManager.Instance.GetInAppManager.state = ManagerState.Failed;
        Run("click Store");
        Assert.Contains("text Question: In-App items have not been initialized! Please, try again later!", Screen());
        Run("click OK");
        Assert.DoesNotContain("button 5000 tusks", Screen());
    }

    [Fact]
    public void VolumeSlidersSetTheMixerInDecibelsAndAreKeptInPrefs()
    {
        Start();
        Run("click Settings", "slide Music 0.5", "slide Sound 0");
        AudioManager.Instance.mainAudioMixer.GetFloat("volumeMusic", out float music);
        AudioManager.Instance.mainAudioMixer.GetFloat("volumeSound", out float sound);
        // The expected mixer values: slider 0.5 gives -12.73 dB and slider 0 gives the floor of
        // -80 dB, both to two decimals.
        Assert.Equal(-12.73, music, 2);
        Assert.Equal(-80, sound, 2);

        // Restart reads the volumes back from prefs, so the value and the slider keep the saved
        // setting.
        Restart();
        Assert.Equal(0.5f, AudioManager.Instance.VolumeMusic);
        Run("click Settings");
        Assert.Contains("slider Sound: 0", Screen());
    }

    [Fact]
    public void RateUsOpensTheStorePageOrTheFeedbackMail()
    {
        Start();
        // Yes on the first prompt opens the store page; No then Yes opens a feedback mail with an
        // encoded subject; two Nos open nothing.
        Assert.Contains("OpenURL market://details?id=com.example.game", Output("click Rate us", "click Yes"));
        Assert.Contains("OpenURL mailto:feedback@game-studio.example?subject=Feedback%3a%20Game&body=", Output("click Rate us", "click No", "click Yes"));
        Assert.DoesNotContain("OpenURL", Output("click Rate us", "click No", "click No"));
    }

    [Fact]
    public void CreditsListTheContentsEntries()
    {
        Start();
        Run("click Credits");
        string[] screen = Screen();
        Assert.Contains("button Game design and code", screen);
        Assert.Contains("button CC0 1.0", screen);
    }

    [Fact]
    public void ProgressTusksAndWeaponsAreSavedOnPauseAndLoadedAtTheNextStart()
    {
        Start();
        ShopManager.Instance.AddScore(50);
        Unlock(1, 1);
        // Sending OnApplicationPause to the DataManager makes the save here; EngineHost.Reset then
        // Start plays the next launch from that file.
        DataManager.Instance.gameObject.SendMessage("OnApplicationPause", true);
        EngineHost.Reset();
        Start();

        // 100 at boot plus the 50 added gives 150 after the reload.
        Assert.Equal(150, ShopManager.Instance.Score);
        Assert.False(GameManager.Instance.gameProgress[1].levels[1].locked);

        // ClearAllSavings removes both the save file and the FirstRun pref key.
        DataManager.Instance.ClearAllSavings();
        Assert.False(File.Exists(Path.Combine(dataPath, "Data.dat")));
        Assert.False(PlayerPrefs.HasKey("FirstRun"));
    }

    [Fact]
    public void AnUnreadableSaveFallsBackToTheDefaultsAndIsRewrittenKeepingTheOldFileAside()
    {
        // A file that is not a valid save is kept unchanged as Data.dat.bak, the defaults are
        // used, and a fresh save with a Score entry takes its place.
        File.WriteAllText(Path.Combine(dataPath, "Data.dat"), "not a save");
        Start();
        Assert.Equal("not a save", File.ReadAllText(Path.Combine(dataPath, "Data.dat.bak")));
        Assert.Equal(100, ShopManager.Instance.Score);
        Assert.True(DataSerializer.ReadBinaryFile<System.Collections.Generic.Dictionary<string, object>>(Path.Combine(dataPath, "Data.dat")).ContainsKey("Score"));
    }

    [Fact]
    public void PurchaserBuysOnlyApprovedProductsAndRestoresOnlyOnApplePlatforms()
    {
        Start();
        Purchaser purchaser = Object.FindObjectOfType<Purchaser>();
        string output = Output(() =>
        {
            // The consumable is never approved, so its purchase fails; the non-consumable goes
            // through once approved, and restoring is refused because the test runs on a non-Apple
            // platform.
            purchaser.BuyConsumable();
            UnityPurchasing.Approve("nonconsumable");
            purchaser.BuyNonConsumable();
            purchaser.RestorePurchases();
        });

        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'consumable', PurchaseFailureReason: PaymentDeclined", output);
        Assert.Contains("ProcessPurchase: PASS. Product: 'nonconsumable'", output);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", output);
    }
}
