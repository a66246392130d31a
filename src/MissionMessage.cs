using UnityEngine;

/// <summary>
/// Reports its target to the active submissions as an action done.
/// </summary>
public class MissionMessage : MonoBehaviour
{
    public MissionTarget target;

    public void Send()
    {
        Messenger<MissionTarget>.Broadcast("MISSION_ACTION_DONE", target);
    }
}
