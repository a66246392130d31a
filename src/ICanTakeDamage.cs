/*
 * Anything that takes an amount of damage at a given point.
 */
using UnityEngine;

public interface ICanTakeDamage
{
    void TakeDamage(int amount, Vector3 damagePoint);
}
