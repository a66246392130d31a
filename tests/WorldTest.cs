using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine world and its own PERSISTENT_DATA_PATH.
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
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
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
        typeof(Mission).GetField("reward", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(mission, reward);
        mission.submissions = submissions;
        return mission;
    }
}
