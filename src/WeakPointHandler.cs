/*
 * Remembers the first object tagged Weak Point that enters its trigger and ignores later triggers
 * until Despawned clears both, which readies it for reuse from the pool.
 */
using UnityEngine;

public class WeakPointHandler : MonoBehaviour, IPoolableComponent
{
    public GameObject hittedPoint;
    private bool ignoreTriggers;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (ignoreTriggers)
        {
            return;
        }
        if (collider.CompareTag("Weak Point"))
        {
            hittedPoint = collider.gameObject;
            ignoreTriggers = true;
        }
    }

    public void Spawned()
    {
    }

    public void Despawned()
    {
        ignoreTriggers = false;
        hittedPoint = null;
    }
}
