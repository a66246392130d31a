/*
 * Reports only its first collision to onCollide, passing itself and the collision; Reset re-arms
 * it for another report.
 */
using System;
using UnityEngine;

public class WeaponEdge : MonoBehaviour
{
    public Action<WeaponEdge, Collision2D> onCollide;

    private bool _collided;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (_collided)
            return;

        onCollide?.Invoke(this, collision);
        _collided = true;
    }

    public void Reset()
    {
        _collided = false;
    }
}
