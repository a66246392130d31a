using UnityEngine;

/// <summary>
/// Sends the ToAttack trigger after a random delay once this object's own trigger reports a target.
/// </summary>
public class BotToAttackTransitionHandler : MonoBehaviour {

    /// <summary>
    /// Медиатор, с ссылкой на аниматор
    /// </summary>
    private AnimatorControllerMediator animatorMediator;
    /// <summary>
    /// Обработчик тригера, который ставит аниматор в состояние Attack при появлении объекта у себя в видимости
    /// </summary>
    private ObjectsTrigger objectsTrigger;

    /// <summary>
    /// Максимальное количество секунд перед применением Attack
    /// </summary>
    [SerializeField]
    private float maxSecBeforeAttack = 1;

    private void Awake() {
        animatorMediator = GetComponent<AnimatorControllerMediator>();
        objectsTrigger = GetComponent<ObjectsTrigger>();
        AddListeners();
    }

    /// <summary>
    /// Unsubscribe so the messenger holds no handler of a destroyed object.
    /// </summary>
    private void OnDestroy() {
        RemoveListeners();
    }

    private void AddListeners() {
        Messenger<ObjectsTrigger>.AddListener("TARGET_FOUND", OnTargetFound);
    }

    private void RemoveListeners() {

        Messenger<ObjectsTrigger>.RemoveListener("TARGET_FOUND", OnTargetFound);
    }

    private void OnTargetFound(ObjectsTrigger objectsTrigger) {
        
        // TARGET_FOUND is broadcast for every ObjectsTrigger, so only our own trigger is handled.
        if (this.objectsTrigger != objectsTrigger) {
            return;
        }
        // Float overload: the delay is anywhere from 0 to maxSecBeforeAttack seconds.
        float timeBeforeAttack = Random.Range(0, maxSecBeforeAttack);
        Invoke("ToAttack", timeBeforeAttack);
    }

    private void ToAttack() {
        animatorMediator.HandleTrigger("ToAttack");
    }

    
}
