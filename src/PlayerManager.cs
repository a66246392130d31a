/*
 * Spawns the single player object from a prefab list and replaces any earlier one. It turns the
 * generic DIED event into PLAYER_DIED only when the health controller that died belongs to the
 * current player.
 */
using UnityEngine;

public class PlayerManager : Singleton<PlayerManager>
{
    public GameObject[] prefabs;
    public GameObject currentObject;

    private HealthController healthController;

    protected override void Initialize()
    {
        AddListeners();
    }

    public override void Reset()
    {
        
    }

    private void OnDestroy()
    {
        RemoveListeners();
    }

    private void AddListeners()
    {
        Messenger<HealthController>.AddListener(Events.DIED, OnDied);
    }

    private void RemoveListeners()
    {
        Messenger<HealthController>.RemoveListener(Events.DIED, OnDied);
    }

    private void OnDied(HealthController healthController)
    {
        // Deaths of any other HealthController, such as bots, are ignored.
        if (healthController == this.healthController)
        {
            Messenger.Broadcast(Events.PLAYER_DIED);
        }
    }

    public void Activate(int index, Vector3 startPos, Quaternion startRot, int healthMax)
    {
        if (currentObject != null)
            Destroy(currentObject);

        // An out-of-range index is pinned to the ends of the list, so 7 with three prefabs picks
        // prefab 2.
        index = Mathf.Clamp(index, 0, prefabs.Length - 1);

        currentObject = Instantiate(prefabs[index], startPos, startRot);

        currentObject.SetActive(true);

        healthController = currentObject.GetComponent<HealthController>();
        healthController.CurrentHealth = healthMax;

        // The prefab must carry both a HealthController and an ICanHandleWeapon component.
        currentObject.GetComponent<ICanHandleWeapon>().CanHandleWeapon = true;

        Messenger<GameObject>.Broadcast(Events.PLAYER_ACTIVATED, currentObject);
    }
}
