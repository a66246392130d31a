/*
 * Unit tests for mission rules, the Messenger event bus and HealthController. They build missions
 * with the Submission and NewMission helpers and drive them by broadcasting events by name, then
 * check the completed and failed callbacks and the reward. The last two tests play real levels
 * through the scripted Start, Play, Throw and Run helpers. Each mission must be activated before
 * its events count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionRulesTests : WorldTest
{
    [Fact]
    public void MissionCompletesWhenItsSubmissionsEventsArriveThroughMessenger()
    {
        // Rival needs one matching MISSION_ACTION_DONE and Weak Point needs two WEAK_POINT_HITTED,
        // so the mission completes only on the third event.
        Mission mission = NewMission(MissionType.Timer, 100, Submission("Rival", 1), Submission("Weak Point", 2));
        Mission completed = null;
        mission.completed += m => completed = m;
        mission.Activate();

        Messenger<MissionTarget>.Broadcast("MISSION_ACTION_DONE", new MissionTarget { id = "Rival" });
        Messenger<GameObject>.Broadcast("WEAK_POINT_HITTED", new GameObject("Weak Point 1"));
        // Two of the three required events have arrived, so the mission is not complete yet.
        Assert.Null(completed);
        Messenger<GameObject>.Broadcast("WEAK_POINT_HITTED", new GameObject("Weak Point 2"));

        Assert.Same(mission, completed);
        // Completion keeps the full reward of 100.
        Assert.Equal(100, mission.Reward);
    }

    [Fact]
    public void ListenersChangedDuringABroadcastTakeEffectFromTheNextAndEventTypesStayApart()
    {
        List<string> calls = new List<string>();
        System.Action second = () => calls.Add("second");
        System.Action first = null;
        // The first listener removes itself and adds the second while the broadcast is running.
        // The asserts show that neither change affects the broadcast in progress.
        first = () => { calls.Add("first"); Messenger.RemoveListener("TEST", first); Messenger.AddListener("TEST", second); };
        Messenger.AddListener("TEST", first);
        Messenger<int>.AddListener("TEST", n => calls.Add("int " + n));

        Messenger.Broadcast("TEST");
        Messenger.Broadcast("TEST");
        // The int listener on "TEST" hears neither the plain broadcast nor this string broadcast,
        // so listeners are kept apart by argument type as well as by name.
        Messenger<string>.Broadcast("TEST", "nobody listens");

        Assert.Equal(new[] { "first", "second" }, calls);
        // The second listener is removed so it does not stay registered on the "TEST" name.
        Messenger.RemoveListener("TEST", second);
    }

    [Fact]
    public void AFailedSubmissionOrTimeUpFailsTheMissionOnceAndAgainDeactivatingIsHarmless()
    {
        SubMission submission = Submission("Rival", 1);
        Mission mission = NewMission(0, 100, submission, Submission("Weak Point", 1));
        int failed = 0;
        mission.failed += m => failed++;
        mission.Activate();
        // The submission's failed delegate is called directly to fail the mission without any
        // event.
        submission.failed(submission);
        mission.Deactivate();
        // After Deactivate, a later PLAYER_DIED adds no second failure, so the count stays at 1.
        Messenger.Broadcast("PLAYER_DIED");
        Assert.Equal(1, failed);
        // A failed mission pays nothing.
        Assert.Equal(0, mission.Reward);

        Mission timed = NewMission(MissionType.Timer, 100, Submission("Rival", 1));
        // The same counter is reused, so the timed mission's failure raises it from 1 to 2.
        timed.failed += m => failed++;
        timed.Activate();
        // A Timer mission ignores WEAPON_IS_UP and fails only on TIME_IS_UP.
        Messenger.Broadcast("WEAPON_IS_UP");
        Assert.Equal(1, failed);
        Messenger.Broadcast("TIME_IS_UP");
        Assert.Equal(2, failed);
    }

    [Fact]
    public void RunningOutOfWeaponsFailsOnlyAnActiveWeaponLimitedMission()
    {
        Mission limited = NewMission(MissionType.LimitWeapons, 100, Submission("Rival", 1));
        int failed = 0;
        limited.failed += m => failed++;
        limited.Activate();
        Messenger.Broadcast("TIME_IS_UP");
        Assert.Equal(0, failed);
        Messenger.Broadcast("WEAPON_IS_UP");
        Assert.Equal(1, failed);
        // A repeated WEAPON_IS_UP after the failure does not fail the mission a second time.
        Messenger.Broadcast("WEAPON_IS_UP");
        Assert.Equal(1, failed);
    }

    [Fact]
    public void HealthHasNoUpperClampReportsChangeBeforeDeathAndCanWaitForWeakPoints()
    {
        HealthController health = new GameObject("Health", typeof(HealthController)).GetComponent<HealthController>();
        health.MaxHealth = 10;
        health.CurrentHealth = 10;
        // Negative damage heals, and health may rise past MaxHealth: 10 + 5 = 15.
        health.TakeDamage(-5, Vector3.zero);
        Assert.Equal(15, health.CurrentHealth);

        List<string> events = new List<string>();
        Messenger<HealthController>.AddListener("HEALTH_CHANGED", h => { if (h == health) events.Add("changed " + h.IsDead); });
        Messenger<HealthController>.AddListener("DIED", h => { if (h == health) events.Add("died"); });
        health.IgnoreDeath = true;
        // With IgnoreDeath set, 20 damage drops health from 15 to 0 without killing.
        health.TakeDamage(20, Vector3.zero);
        Assert.Equal(0, health.CurrentHealth);
        Assert.False(health.IsDead);
        health.IgnoreDeath = false;
        // This heal at zero health kills once IgnoreDeath is cleared, and health stays at 0.
        // Across both hits one HEALTH_CHANGED (IsDead still false) is heard, then one DIED.
        health.TakeDamage(-5, Vector3.zero);

        Assert.True(health.IsDead);
        Assert.Equal(0, health.CurrentHealth);
        Assert.Equal(new[] { "changed False", "died" }, events);
    }

    [Fact]
    public void TheHitStreakBonusEndsWithAMissAndTheLastLimitedWeaponIsNotReplaced()
    {
        Start();
        Unlock(2, 0);
        Play("Chapter 3", "Level 1");
        Run("click OK");
        Throw();
        Run("hit Body");
        Throw();
        // This throw misses. The asserted health of 10 depends on the miss having ended the streak
        // bonus before the third throw.
        Run("hit Ground");
        Throw();
        Run("hit Body", "wait 1");

        Assert.Equal(10, Named("Bear").GetComponent<HealthController>().CurrentHealth);
        // The third throw uses the level's last weapon, so none is handed over afterwards.
        Assert.Null(Object.FindObjectOfType<HunterController>().weapon);
    }

    [Fact]
    public void AFailedMissionStopsTheBearsTriggers()
    {
        Start();
        PlayTutorialLevel();
        Throw();
        // Hitting the hunter fails the mission, and a later touch of the bear no longer sets
        // ToAttack.
        Run("hit Hunter", "touch Bear", "wait 1.1");
        Assert.False(Named("Bear").GetComponent<Animator>().GetBool("ToAttack"));
    }
}
