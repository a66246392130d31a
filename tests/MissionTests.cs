/*
 * End-to-end tests of playing a level. They start the game, open levels, feed scripted input such
 * as clicks, hits and waits, and read the visible screen as text lines. The tests cover the
 * opening message and tutorial pauses, aiming and throwing, damage, weak points, winning, failing,
 * the timer and pausing. Time.timeScale is checked to show when the game is paused (0) and when it
 * runs (1).
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : WorldTest
{
    [Fact]
    public void MissionStartsWithItsTimerRivalLevelPartsAndAMessageThatPausesUntilOk()
    {
        Start();
        Unlock(1, 1);
        Play("Chapter 2", "Level 2");

        string[] screen = Screen();
        Assert.Contains("text Question: You have limited in time", screen);
        Assert.Contains("text Alt Text: 30s", screen);
        Assert.Contains("text Health: 40/40", screen);
        // The opening message pauses the game until OK is clicked, yet the hunter already holds a
        // weapon and three level parts exist.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Object.FindObjectOfType<HunterController>().weapon);
        Assert.Equal(3, Object.FindObjectsOfType<LevelPart>().Length);
        Run("click OK");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TutorialShowsItsStepsInOrderWhileTheGameIsPaused()
    {
        Start();
        Play("Chapter 2", "Level 1");
        // The two tutorial steps appear one at a time, and each keeps timeScale at 0 until OK is
        // clicked.
        Assert.Contains("text Text: Hold and pull down-left to aim", Screen());
        Assert.Equal(0f, Time.timeScale);
        Run("click OK");
        Assert.Contains("text Text: Release to throw, and hit the bear before it reaches you", Screen());
        Assert.Equal(0f, Time.timeScale);
        Run("click OK");
        Assert.DoesNotContain("button OK", Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AimingShowsTheTrajectoryAndReleasingThrowsThenTheNextWeaponArrives()
    {
        Start();
        PlayTutorialLevel();
        HunterController hunter = Object.FindObjectOfType<HunterController>();
        Weapon held = hunter.weapon;
        // The pointer is pulled down-left while Fire is held. One tenth of a second later the
        // trajectory is drawn as 20 dots.
        Run("press Fire", "pointer -0.8 -0.6", "wait 0.1");
        Assert.Equal(20, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "Trajectory Dot(Clone)"));
        Transform dots = AimingController.Instance.transform;
        // The horizontal gap between the first two dots equals 1 divided by the held weapon's
        // gravity scale, to three decimals.
        Assert.Equal(1f / held.Rb2D.gravityScale, dots.GetChild(1).position.x - dots.GetChild(0).position.x, 3);

        Run("release Fire", "wait 1.2");
        // After release the weapon is dynamic and unparented, and a different weapon is in hand
        // within 1.2 seconds. The trajectory dots are gone.
        Assert.False(held.Rb2D.isKinematic);
        Assert.Null(held.transform.parent);
        Assert.NotNull(hunter.weapon);
        Assert.NotSame(held, hunter.weapon);
        Assert.Equal(0, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "Trajectory Dot(Clone)"));
    }

    [Fact]
    public void AWeaponThatStrikesNothingIsClearedOnceFarAwayAfterARestartToo()
    {
        Start();
        PlayTutorialLevel();
        // Key R restarts the level. The two OK clicks close the restarted tutorial before the
        // throw.
        Run("key R", "wait 1", "click OK", "click OK");
        Weapon thrown = Object.FindObjectOfType<HunterController>().weapon;
        Throw();
        // A weapon that struck nothing is still active right after the throw and is deactivated
        // within nine seconds.
        Assert.True(thrown.gameObject.activeSelf);
        Run("wait 9");
        Assert.False(thrown.gameObject.activeSelf);
    }

    [Fact]
    public void AHeadHitDealsTripleDamageWithTheStreakBonusAndKillsTheRival()
    {
        Start();
        PlayTutorialLevel();
        Throw();
        Run("hit Body");
        // A body hit takes 10 from the bear's 30 health.
        Assert.Contains("text Health: 20/30", Screen());
        Throw();
        Run("hit Head");

        Assert.True(Named("Bear").GetComponent<HealthController>().IsDead);
        string[] screen = Screen();
        // Both damage popups, -10 from the body and -20 from the head, are still on screen.
        Assert.Contains("popup -10", screen);
        Assert.Contains("popup -20", screen);
        // The bot health bar shows 0/30 after the killing blow.
        Assert.Equal("0/30", GUIManager.Instance.botHealth.statsText.text);
    }

    [Fact]
    public void TheRivalSurvivesAtZeroHealthUntilItsWeakPointsAreHit()
    {
        HealthController bear = PlayWeakPointsLevel(out string[] points);
        Assert.Equal(2, points.Length);
        Throw();
        Run("hit Head");
        Throw();
        Run("hit Head");
        Assert.Equal(0, bear.CurrentHealth);
        // Health is at zero, but the bear lives on while its weak points are unhit.
        Assert.False(bear.IsDead);

        Throw();
        Run("hit " + points[0]);
        Throw();
        Run("hit " + points[1]);
        Assert.True(bear.IsDead);
        Run("wait 2");
        // The win message appears within two seconds of the death.
        Assert.Contains("text Message: win", Screen());
    }

    [Fact]
    public void ARivalWhoseWeakPointsAreAllHitDiesEvenIfActivatedAgain()
    {
        HealthController bear = PlayWeakPointsLevel(out string[] points);
        Throw();
        Run("hit " + points[0]);
        Throw();
        Run("hit Ground");
        Throw();
        Run("hit " + points[1]);
        // Both weak points are hit with a miss in between, and the bear keeps 10 health.
        Assert.Equal(10, bear.CurrentHealth);
        bear.GetComponent<WeakPointCarrier>().Activate(2, 1);
        // Calling Activate again does not make the bear wait for weak points, so 100 damage kills
        // it.
        bear.TakeDamage(100, Vector3.zero);
        Assert.True(bear.IsDead);
    }

    /// <summary>Chapter 2's third level, its message closed: the bear and the names of its weak points.</summary>
    private static HealthController PlayWeakPointsLevel(out string[] points)
    {
        Start();
        Unlock(1, 2);
        Play("Chapter 2", "Level 3");
        Run("click OK");
        // The weak point names are collected so later hits can target each one.
        points = Object.FindObjectsOfType<WeakPoint>().Select(p => p.name).ToArray();
        return Named("Bear").GetComponent<HealthController>();
    }

    [Fact]
    public void WinningPaysTheRewardUnlocksTheNextLevelAndItsButtonsComeBackWhenTheAdCloses()
    {
        Start();
        PlayTutorialLevel();
        Throw();
        Run("hit Head", "wait 1.1");

        // The score of 200 is the 100 the game starts with (see RulesTests) plus the reward shown
        // as 100.
        Assert.Equal(200, ShopManager.Instance.Score);
        Assert.False(GameManager.Instance.gameProgress[1].levels[1].locked);
        string[] screen = Screen();
        Assert.Contains("text Message: win", screen);
        Assert.Contains("text Text 2: 100", screen);
        Assert.DoesNotContain("button Next", screen);
        // The Next button stays hidden until the interstitial closes, about 1.1 seconds later.
        Assert.Contains("Interstitial requested", Output("wait 1.1"));
        Assert.Contains("button Next", Screen());

        Run("click Next", "wait 0.1");
        // Next opens the following level, whose mission is named Timed Hunt.
        Assert.Equal("Timed Hunt", MissionController.Instance.mission.name);
    }

    [Fact]
    public void WinningTheLastLevelShowsTheEndOfTheGameAndLeadsToTheMenu()
    {
        Start();
        Unlock(2, 2);
        Play("Chapter 3", "Level 3");
        Run("click OK");
        // Every weak point is hit before the head, so the final head hit can kill.
        foreach (WeakPoint point in Object.FindObjectsOfType<WeakPoint>())
        {
            Throw();
            Run("hit " + point.name);
        }
        Throw();
        Run("hit Head", "wait 1.1");

        // After the last level, Congratulations appears with no Next button, and OK leads back to
        // the chapter menu.
        Assert.Contains("text Question: Congratulations!", Output("screen"));
        Assert.DoesNotContain("button Next", Screen());
        Run("click OK", "wait 0.1");
        Assert.Contains("button Chapter 3 / Polar bear", Screen());
    }

    [Fact]
    public void TheMissionFailsWhenThePlayerDiesAndWhenTheLastWeaponHasLanded()
    {
        Start();
        PlayTutorialLevel();
        Throw();
        // A hit on the hunter fails the mission.
        Run("hit Hunter", "wait 1.1");
        Assert.Contains("text Message: fail", Screen());

        Unlock(2, 0);
        Run("wait 2", "click Menu", "wait 0.1", "click Chapter 3", "click Level 1", "wait 1", "click OK");
        for (int i = 3; i > 0; i--)
        {
            // The weapon counter falls 3, 2, 1 before each throw. After the last weapon lands the
            // mission fails.
            Assert.Contains("text Weapons Count: " + i, Screen());
            Throw();
            Run("hit Ground");
        }
        Run("wait 1.1");
        Assert.Contains("text Message: fail", Screen());
    }

    [Fact]
    public void TheTimerCountsDownEachSecondAndTimeUpFailsTheMission()
    {
        Start();
        Unlock(1, 1);
        Play("Chapter 2", "Level 2");
        Run("click OK", "wait 2.1");
        Assert.Contains("text Time Count: 28", Screen());
        // Starting the countdown again replaces the running one: 2.1 seconds later it shows 28
        // again, not 26.
        Timer.Instance.StartCountDown(30);
        Run("wait 2.1");
        Assert.Contains("text Time Count: 28", Screen());
        Run("wait 30");
        Assert.Contains("text Message: fail", Screen());
        Run("wait 1.1", "click Restart", "wait 0.1");
        // Restart reopens the level with its opening message.
        Assert.Contains("text Question: You have limited in time", Screen());
    }

    [Fact]
    public void PauseStopsTimeAndShowsThePauseOverlayUntilResumed()
    {
        Start();
        PlayTutorialLevel();
        Run("click Pause");
        Assert.Equal(0f, Time.timeScale);
        string[] screen = Screen();
        Assert.Contains("button Resume", screen);
        // While paused, Resume replaces the Pause button, and Resume brings back timeScale 1 and
        // the Pause button.
        Assert.DoesNotContain("button Pause", screen);
        Run("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("button Pause", Screen());
    }
}
