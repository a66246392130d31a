using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine world and its own PERSISTENT_DATA_PATH; the game runs as the
/// start joins it (example/'s scenes and typed lines). No message may throw.
/// </summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected WorldTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        EngineHost.Reset();
    }

    public void Dispose()
    {
        Exception[] errors = EngineHost.Errors.ToArray();
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
        Assert.Empty(errors);
    }

    protected static void Start() { Commands.Start(); }

    /// <summary>Quits (the game saves) and starts again on the same data.</summary>
    protected static void Restart()
    {
        Commands.Run("quit");
        EngineHost.Reset();
        Commands.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>What the lines print.</summary>
    protected static string Output(params string[] lines) { return Output(() => Run(lines)); }

    protected static string Output(Action action)
    {
        StringWriter writer = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    protected static string[] Screen() { return Output("screen").Split('\n'); }

    /// <summary>From the menu into a level; its mission message or tutorial is showing.</summary>
    protected static void Play(string chapter, string level) { Run("click Play", "click " + chapter, "click " + level, "wait 1"); }

    /// <summary>The tutorial level, with both tutorial steps closed.</summary>
    protected static void PlayTutorialLevel()
    {
        Play("Chapter 2", "Level 1");
        Run("click OK", "click OK");
    }

    protected static void Unlock(int mode, int level)
    {
        GameManager.Instance.gameProgress[mode].locked = false;
        GameManager.Instance.gameProgress[mode].levels[level].locked = false;
    }

    /// <summary>Aims down-left, lets go, and waits for the throw to leave the hand.</summary>
    protected static void Throw() { Run("press Fire", "pointer -0.5 -0.5", "pointer -0.8 -0.6", "release Fire", "wait 1"); }

    protected static GameObject Named(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(go => go.name == name || go.name == name + "(Clone)");
    }

    protected static SubMission Submission(string id, int amount)
    {
        SubMission submission = ScriptableObject.CreateInstance<SubMission>();
        submission.target = new MissionTarget { id = id, amount = amount };
        return submission;
    }

    protected static Mission NewMission(MissionType constraints, int reward, params SubMission[] submissions)
    {
        Mission mission = new GameObject("Mission").AddComponent<Mission>();
        mission.constraints = constraints;
        Scenes.Set(mission, "reward", reward);
        mission.submissions = submissions;
        return mission;
    }
}
