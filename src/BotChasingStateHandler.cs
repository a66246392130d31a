using UnityEngine;

/// <summary>
/// The bot's chasing state: once the player is StartChasingDistance or farther away it turns idle.
/// </summary>
public class BotChasingStateHandler : BaseFSMStateHandler
{
    public float StartChasingDistance { get; set; }

    private void OnEnable()
    {
        PlayEnteredSound();
    }

    private void Update()
    {
        GameObject player = PlayerManager.Instance.currentObject;
        if (player == null || Vector2.SqrMagnitude(transform.position - player.transform.position) >= StartChasingDistance * StartChasingDistance)
        {
            StopEnteredSound();
            GetComponent<AnimatorControllerMediator>().HandleTrigger("ToIdle");
            enabled = false;
            GetComponent<BotIdleStateHandler>().enabled = true;
        }
    }
}
