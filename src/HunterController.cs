using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Объект, представляющий собой охотника и контроллер его объектов
/// </summary>
public class HunterController : MonoBehaviour, ICanHandleWeapon {

    /// <summary>
    /// Трансформ прицела
    /// </summary>
    public Transform sight;
    /// <summary>
    /// Текущее оружие
    /// </summary>
    public Weapon weapon;
    /// <summary>
    /// Аниматор
    /// </summary>
    private Animator animator;

    /// <summary>
    /// Интерфейсные свойства
    /// </summary>
    public bool CanHandleWeapon { get; set; }
    /// <summary>
    /// Set by callers; not read inside this class.
    /// </summary>
    public float throwingForce { get; set; }
    public Weapon CurrentWeapon { get { return weapon; } set {  weapon=value; } }
    public Transform WeaponContainer { get { return sight; } }

    /// <summary>
    /// Задержка перед броском оружия
    /// </summary>
    public float throwDelay = .5f;


    /// <summary>
    /// Направляет объекты в определённом направлении
    /// </summary>
    /// <param name="fireAngle"></param>
    public void Sight(float fireAngle) {
        // Aim angle in degrees around z; the throw reads it back from the sight's local rotation.
        sight.rotation = Quaternion.Euler(0, 0, fireAngle);
    }

    /// <summary>
    /// Кидает объект с переданным числом
    /// </summary>
    /// <param name="velocity">сила удара</param>
    public void ThrowWeapon(float velocity) {
        StartCoroutine(CR_ThrowWeapon(velocity));
    }

    /// <summary>
    /// Корутина кидания объекта
    /// </summary>
    /// <param name="velocity">сила удара</param>
    /// <returns></returns>
    IEnumerator CR_ThrowWeapon(float velocity) {
        // The angle is read after the delay, so aiming during the wait changes the throw.
        yield return new WaitForSeconds(throwDelay);
        // A second throw during the delay finds the weapon already null and does nothing.
        if (weapon != null) {
            weapon.Throw(velocity, sight.transform.localRotation.eulerAngles.z);
            Messenger<ICanHandleWeapon>.Broadcast("WEAPON_THROWN", this);
            // Cleared after the broadcast, so WEAPON_THROWN listeners can still read
            // CurrentWeapon.
            weapon = null;
        }
        
    }
}
