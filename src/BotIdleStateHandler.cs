using UnityEngine;

/// <summary>
/// The bot's idle state: once the player is nearer than StartChasingDistance it turns to chasing.
/// </summary>
public class BotIdleStateHandler : BaseFSMStateHandler
{
    public float StartChasingDistance { get; set; }

    private void OnEnable()
    {
        PlayEnteredSound();
    }

    private void Update()
    {
        GameObject player = PlayerManager.Instance.currentObject;
        if (player != null && Vector2.SqrMagnitude(transform.position - player.transform.position) < StartChasingDistance * StartChasingDistance)
        {
            StopEnteredSound();
            GetComponent<AnimatorControllerMediator>().HandleTrigger("ToChasing");
            enabled = false;
            GetComponent<BotChasingStateHandler>().enabled = true;
        }
    }
}
