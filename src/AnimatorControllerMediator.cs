using UnityEngine;

/// <summary>
/// The one way the bot's behaviours drive its Animator; once inactive it passes nothing on.
/// </summary>
public class AnimatorControllerMediator : MonoBehaviour
{
    public bool active = true;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void HandleTrigger(string trigger)
    {
        if (active)
            animator.SetTrigger(trigger);
    }
}
