using UnityEngine;

/// <summary>
/// A sight trigger: reports itself with TARGET_FOUND when the player enters it.
/// </summary>
public class ObjectsTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
            Messenger<ObjectsTrigger>.Broadcast("TARGET_FOUND", this);
    }
}
