using UnityEngine;

/// <summary>
/// Something that holds a weapon in its WeaponContainer and can be given the next one.
/// </summary>
public interface ICanHandleWeapon
{
    bool CanHandleWeapon { get; set; }
    Weapon CurrentWeapon { get; set; }
    Transform WeaponContainer { get; }
}
