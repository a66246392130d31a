/*
 * A serializable pairing of a weapon prefab and its damage value.
 */
using UnityEngine;

namespace TORRORIX.Weapons
{
    [System.Serializable]
    public class WeaponInitData
    {
        public GameObject prefab;
        public int damage;
    }
    
}
