/*
 * Tracks the rivals it spawns and relays their health changes and deaths as rival messages.
 * Activate instantiates a prefab, sets its health, weak points and chase distance, stores its
 * HealthController and WeakPointCarrier under the rival object, and broadcasts its state.
 * HEALTH_CHANGED and DIED messages are then matched against the stored controllers. A death
 * broadcasts RIVAL_DIED, sends the mission message and stops tracking that rival.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class RivalCachedComponents
{
    public HealthController healthController;
    public WeakPointCarrier weakPointCarrier;
}

public class BotManager : Singleton<BotManager>
{
    /// <summary>
    /// Keyed by the spawned rival object. The cached components are what listeners to
    /// RIVAL_CHANGE_HEALTH receive.
    /// </summary>
    Dictionary<GameObject, RivalCachedComponents> trackedRivals = new Dictionary<GameObject, RivalCachedComponents>();

    public override void Reset()
    {
        trackedRivals.Clear();
    }

    protected override void Initialize()
    {
        AddListeners();
    }

    void OnDestroy()
    {
        RemoveListeners();
    }

    void AddListeners()
    {
        Messenger<HealthController>.AddListener("HEALTH_CHANGED", OnHealthChanged);
        Messenger<HealthController>.AddListener("DIED", OnDied);
    }

    void RemoveListeners()
    {
        Messenger<HealthController>.RemoveListener("HEALTH_CHANGED", OnHealthChanged);
        Messenger<HealthController>.RemoveListener("DIED", OnDied);
    }

    void OnHealthChanged(HealthController healthController)
    {
        // Finds the rival by a linear search on its controller. Messages from controllers that
        // belong to no tracked rival match nothing and are ignored.
        var keys = trackedRivals.Keys.ToArray<GameObject>();
        for( int i = 0; i < keys.Length; i++)
        {
            if (healthController == trackedRivals[keys[i]].healthController)
            {
                Stats(keys[i]);
                break;
            }
        }
    }

    void OnDied(HealthController healthController)
    {
        // The keys are copied first because a match removes its entry inside the loop. The break
        // stops the search after the first match.
        var keys = trackedRivals.Keys.ToArray<GameObject>();
        for (int i = 0; i < keys.Length; i++)
        {
            if (healthController == trackedRivals[keys[i]].healthController)
            {
                // Health is broadcast before the removal below, because Stats looks the rival up
                // in the dictionary.
                Stats(keys[i]);

                Messenger<GameObject>.Broadcast("RIVAL_DIED", keys[i]);
                GetComponent<MissionMessage>().Send();
                trackedRivals.Remove(keys[i]);

                break;
            }
        }
    }

    public void Activate(GameObject prefab, Vector3 startPos, Quaternion startRot, float scale, int maxHealth,
                          int weakPoints, float weakpointScale, Sprite avatar, float startChasingDistance)
    {
        var rival = Instantiate(prefab, startPos, startRot);
        rival.transform.localScale = scale * Vector3.one;
        rival.SetActive(true);

        var rivalComponents = new RivalCachedComponents();

        rivalComponents.healthController = rival.GetComponent<HealthController>();
        rivalComponents.healthController.MaxHealth = maxHealth;
        // The rival starts at full health.
        rivalComponents.healthController.CurrentHealth = maxHealth;


        rivalComponents.weakPointCarrier = rival.GetComponent<WeakPointCarrier>();
        rivalComponents.weakPointCarrier.Activate(weakPoints, weakpointScale);

        var idleHandler = rival.GetComponent<BotIdleStateHandler>();
        idleHandler.StartChasingDistance = startChasingDistance;

        var chasingHandler = rival.GetComponent<BotChasingStateHandler>();
        // The idle and chasing handlers both get the same distance.
        chasingHandler.StartChasingDistance = startChasingDistance;

        trackedRivals.Add(rival, rivalComponents);
        // The rival must be registered before this call, because Stats indexes the dictionary and
        // throws on an untracked object.
        Stats(rival);
        Messenger<Sprite>.Broadcast("RIVAL_ACTIVATED", avatar);
    }

    public void Deactivate()
    {
        foreach (KeyValuePair<GameObject, RivalCachedComponents> kvp in trackedRivals)
        {
            GameObject rival = kvp.Key;
            // Tracked rivals stay in the dictionary; only their AnimatorControllerMediator is
            // switched off.
            rival.GetComponent<AnimatorControllerMediator>().active = false;
        }
    }

    void Stats(GameObject rivalObject)
    {
        Messenger<RivalCachedComponents>.Broadcast("RIVAL_CHANGE_HEALTH", trackedRivals[rivalObject]);
    }
}
