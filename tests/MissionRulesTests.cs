using UnityEngine;
using Xunit;

public class MissionRulesTests : WorldTest
{
    [Fact]
    public void MissionCompletesWhenItsSubmissionsEventsArriveThroughMessenger()
    {
        Mission mission = NewMission(MissionType.Timer, 100, Submission("Rival", 1), Submission("Weak Point", 2));
        Mission completed = null;
        mission.completed += m => completed = m;
        mission.Activate();

        Messenger<MissionTarget>.Broadcast("MISSION_ACTION_DONE", new MissionTarget { id = "Rival" });
        Messenger<GameObject>.Broadcast("WEAK_POINT_HITTED", new GameObject("Weak Point 1"));
        Assert.Null(completed);
        Messenger<GameObject>.Broadcast("WEAK_POINT_HITTED", new GameObject("Weak Point 2"));

        Assert.Same(mission, completed);
        Assert.Equal(100, mission.Reward);
    }
}
