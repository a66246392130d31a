/*
 * Tests of game rules checked directly on the managers, mostly after Start. They cover moving
 * between levels and modes, score limits and shortages, volume and pooled sound sources,
 * interstitial limits, the prefab pool's reset on despawn, trajectory math and menu screen bounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : WorldTest
{
    [Fact]
    public void NextLevelMovesIntoTheNextModeAfterTheLastLevelAndStopsAtTheEnd()
    {
        Start();
        GameManager game = GameManager.Instance;
        // Index 2 is the last level of the current mode, so the next level is the first level of
        // gameProgress[2].
        game.chosenMode.level = 2;
        Assert.Same(game.gameProgress[2].levels[0], game.FindNextLevel());
        Assert.True(game.UnlockNextLevel());
        Assert.False(game.gameProgress[2].locked);
        Assert.False(game.gameProgress[2].levels[0].locked);
        // MoveNextLevel switches to mode "3" and resets the level index to 0.
        Assert.True(game.MoveNextLevel());
        Assert.Equal("3", game.CurrentMode);
        Assert.Equal(0, game.chosenMode.level);

        game.chosenMode.level = 2;
        // In the last mode there is no next level. Both calls return false and leave the index at
        // 2.
        Assert.Null(game.FindNextLevel());
        Assert.False(game.UnlockNextLevel());
        Assert.False(game.MoveNextLevel());
        Assert.Equal(2, game.chosenMode.level);
    }

    [Fact]
    public void ScoreNeverGoesBelowZeroAndAShortageIsReported()
    {
        Start();
        ShopManager shop = ShopManager.Instance;
        // Subtracting 150 from a score of 100 is refused, and the score stays unchanged.
        Assert.False(shop.SubstractScore(150));
        Assert.Equal(100, shop.Score);
        // AddScore with a negative amount clamps at 0 and still returns true.
        Assert.True(shop.AddScore(-150, false));
        Assert.Equal(0, shop.Score);

        int shortage = 0;
        Messenger<int>.AddListener(Events.MONEY_NOT_ENOUGH, n => shortage = n);
        // With a score of 0, selecting the axe reports a shortage of 400 and leaves the spear
        // selected.
        shop.Select("axe");
        Assert.Equal(400, shortage);
        Assert.Equal("spear", shop.selected.data.ID);
    }

    [Fact]
    public void AddScoreRaisesTheTusksAndTheScoreText()
    {
        Start();
        GUIManager.Instance.AddScore(250);
        // Adding 250 to the starting 100 gives 350, both in the shop and on the score text.
        Assert.Equal(350, ShopManager.Instance.Score);
        Assert.Contains("text Score: 350", Screen());
    }

    [Fact]
    public void VolumeMapsToDecibelsAndASoundKeyReusesItsSource()
    {
        Start();
        AudioManager audio = AudioManager.Instance;
        audio.OnSoundVolumeChanged(0.1f);
        audio.mainAudioMixer.GetFloat("volumeSound", out float decibels);
        // A slider value of 0.1 sets the volumeSound mixer parameter to about -35.01 dB.
        Assert.Equal(-35.01, decibels, 2);

        AudioKey key = new AudioKey();
        audio.PlaySound(key);
        audio.PlaySound(key);
        audio.PlaySound(new AudioKey());
        // Replaying a key reuses its source, and only a new key adds one, so there are two
        // sources.
        Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Length);
        audio.StopSoundClip(key);
        audio.PlaySound(key);
        // After StopSoundClip, replaying the key reuses its pooled source, so no extra live object
        // is created.
        Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Length);
        Assert.Equal(2, EngineHost.LiveObjects().Count(go => go.GetComponent<AudioSource>() != null));

        audio.PlaySound(new AudioKey(), 1f, 1f, 1f, false);
        // This overload yields a source with spatialBlend 1.
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.spatialBlend == 1f);
    }

    [Fact]
    public void InterstitialsAreRestrictedAndRefusedOnceAdsAreRemoved()
    {
        Start();
        int closed = 0, refused = 0;
        Messenger.AddListener("AD_WAS_CLOSED", () => closed++);
        Messenger.AddListener("AD_CANT_BE_SHOWN", () => refused++);
        AdsManager ads = AdsManager.Instance;
        ads.adRestrict = 0;
        // With adRestrict at 0 this first interstitial is shown and closes after its 0.5 s delay.
        ads.ShowInterstitial(0.5f);
        Run("wait 0.6");
        GUIManager.Instance.winFailPanel.HideButtons();
        // A request right after the first is refused. The buttons hidden just before are shown
        // again.
        ads.ShowInterstitial(0.5f);
        Assert.Equal(new[] { 1, 1 }, new[] { closed, refused });
        Assert.True(GUIManager.Instance.winFailPanel.buttonsPanel.activeSelf);

        Run("wait 1.1");
        // After 1.1 seconds a new interstitial is allowed again.
        ads.ShowInterstitial(0f);
        Run("wait 0.1");
        Assert.Equal(2, closed);

        // Once ads are removed, a request is refused and the removal is saved to PlayerPrefs.
        ads.RemoveAds();
        Run("wait 1.1");
        ads.ShowInterstitial(0f);
        Assert.Equal(new[] { 2, 2 }, new[] { closed, refused });
        Assert.True(PlayerPrefs.HasKey("Remove Advertisement"));
    }

    [Fact]
    public void APooledObjectIsReusedAndResetWhenDespawned()
    {
        Scenes.Register();
        GameObject prefab = (GameObject)Resources.Load("Prefabs/Spear");
        PrefabPoolingSystem2D.Prespawn(prefab, 1);
        GameObject holder = new GameObject("Holder");
        GameObject spear = PrefabPoolingSystem2D.Spawn(prefab, holder.transform, Quaternion.identity);
        spear.GetComponent<WeakPointHandler>().hittedPoint = holder;
        // The spear is parented, given a hit point and thrown, so the despawn below has state to
        // reset.
        spear.GetComponent<Weapon>().Throw(10, 45);
        PrefabPoolingSystem2D.Despawn(spear);

        Assert.False(spear.activeSelf);
        Assert.Null(spear.transform.parent);
        Assert.Null(spear.GetComponent<WeakPointHandler>().hittedPoint);
        Assert.Equal(LayerMask.NameToLayer("Weapon"), spear.layer);

        // Spawn returns the same pooled object as kinematic, on the Weapon Near sorting layer, and
        // no second Weapon exists.
        Assert.Same(spear, PrefabPoolingSystem2D.Spawn(prefab, Vector3.zero, Quaternion.identity));
        Assert.True(spear.GetComponent<Weapon>().Rb2D.isKinematic);
        Assert.Equal("Weapon Near", spear.GetComponentInChildren<SpriteRenderer>().sortingLayerName);
        Assert.Single(Object.FindObjectsOfType<Weapon>());
    }

    [Fact]
    public void TrajectoryPointsFollowTheLaunchParabola()
    {
        // The standard projectile formula gives the asserted heights. At 45° and speed 10, y = 2 +
        // dx − 9.81·dx²/100. For dx 1 that is 2.9019, and for dx 2 it is 3.6076.
        PhysicAngleHorizon.TrajectoryPoints(new Vector2(1, 2), 10, 45, 3, 1, 9.81f, out Vector2[] points);
        Assert.Equal(3, points.Length);
        Assert.Equal(new[] { 1f, 2f, 3f }, points.Select(p => p.x));
        Assert.Equal(2f, points[0].y, 4);
        Assert.Equal(2.9019f, points[1].y, 4);
        Assert.Equal(3.6076f, points[2].y, 4);
    }

    [Fact]
    public void MenuScreenIndicesOutOfRangeChangeNothing()
    {
        Start();
        GUIManager gui = GUIManager.Instance;
        // Going back from screen 0 changes nothing.
        gui.ShowPreviousMenuScreen();
        Assert.Equal(0, gui.menuScheme.currentScreen);
        Assert.Contains("button Play", Screen());

        gui.ShowMenuScreen((int)MenuElement.Credits);
        gui.ShowNextMenuScreen();
        // Going past the last screen, index 9 and index -1 are all ignored, so Credits (index 4)
        // stays current.
        gui.SetIndexOfMenuScreen(9);
        gui.HideMenuScreen(-1);
        Assert.Equal(4, gui.menuScheme.currentScreen);
        Assert.Contains("button Game design and code", Screen());
        gui.HideMenuCurrentScreen();
        Assert.DoesNotContain("button Game design and code", Screen());
    }
}
