/*
 * Manages the player's thrown weapons. It spawns the shop-selected weapon from a pool into a
 * handler's container, tracks weapons in flight and weapons that have collided, and can count the
 * throws left. A WEAPON_THROWN event moves the handler's weapon into the flying list and, unless
 * the count runs out, schedules the next weapon after weaponCastDelay. Collision events move
 * weapons from flying to collided and build a hurt streak that adds bonus damage. When counting,
 * WEAPON_IS_UP is raised once nothing is left. One background coroutine despawns weapons far from
 * the player until Reset stops it.
 */
using System.Collections.Generic;
using UnityEngine;

using TORRORIX.Weapons;

public class WeaponManager : Singleton<WeaponManager>
{
    /// <summary>
    /// Seconds between a throw and the next weapon. WaitForSeconds counts scaled time, so pausing
    /// holds the wait.
    /// </summary>
    public float weaponCastDelay = 0.5f;

    public float despawnRadius = 200f;

    /// <summary>
    /// Guards against running the despawn loop twice. Reset clears it together with
    /// StopAllCoroutines, so the next give starts a fresh loop.
    /// </summary>
    private bool trackInvisibleWeapon;

    private bool trackCount;

    private bool active;

    /// <summary>
    /// Number of consecutive collisions that hurt something, and a collision that doesn't hurt sets
    /// it back to 0.
    /// </summary>
    private int hurtStreak;

    /// <summary>
    /// Throws left while counting is on, and it never goes below zero.
    /// </summary>
    private int restAmount;

    /// <summary>
    /// Both dictionaries are keyed by shop item ID, so duplicate IDs in Shop Info make Add throw.
    /// </summary>
    Dictionary<string, GameObject> mapIdWeapon = new Dictionary<string, GameObject>();

    private Dictionary<string, WeaponInitData> weapons = new Dictionary<string, WeaponInitData>();

    private List<Weapon> flyingWeapons = new List<Weapon>();

    private List<Weapon> collidedWeapons = new List<Weapon>();

    private List<ICanHandleWeapon> weaponHandlers = new List<ICanHandleWeapon>();

    private PlayerManager player;

    public bool AnyFlyingWeapons
    {
        get { return flyingWeapons.Count > 0; }
    }

    public bool AnyPlayerWeapon
    {
        // True while any weapon is still flying or while throws remain.
        get { return AnyFlyingWeapons || restAmount > 0; }
    }

    protected override void Initialize()
    {
        AddListeners();

        LoadPrefabs();
    }

    public override void Reset()
    {
        StopAllCoroutines();
        trackInvisibleWeapon = false;

        flyingWeapons.Clear();

        collidedWeapons.Clear();

        weaponHandlers.Clear();

        hurtStreak = 0;
    }

    private void OnDestroy()
    {
        RemoveListeners();
    }

    private void AddListeners()
    {
        Messenger<Weapon>.AddListener(Events.WEAPON_START_HANDLING_COLLISION, OnWeaponStartHandlingCollision);
        Messenger<Weapon>.AddListener(Events.WEAPON_FINISH_HANDLING_COLLISION, OnWeaponFinishHandlingCollision);
        Messenger<ICanHandleWeapon>.AddListener(Events.WEAPON_THROWN, OnWeaponThrown);
    }

    private void RemoveListeners()
    {
        Messenger<Weapon>.RemoveListener(Events.WEAPON_START_HANDLING_COLLISION, OnWeaponStartHandlingCollision);
        Messenger<Weapon>.RemoveListener(Events.WEAPON_FINISH_HANDLING_COLLISION, OnWeaponFinishHandlingCollision);
        Messenger<ICanHandleWeapon>.RemoveListener(Events.WEAPON_THROWN, OnWeaponThrown);
    }

    private void OnWeaponThrown(ICanHandleWeapon weaponHandler)
    {
        flyingWeapons.Add(weaponHandler.CurrentWeapon);

        if (trackCount)
        {
            // For example, one throw left drops to 0 and no new weapon is given, so the handler
            // stays empty until SetWeapon is called again.
            ChangeRestOn(-1);

            if (restAmount > 0)
            {
                GiveSelectedDelay(weaponHandler, weaponCastDelay);
            }
        }
        else
        {
            GiveSelectedDelay(weaponHandler, weaponCastDelay);
        }
    }

    private void OnWeaponStartHandlingCollision(Weapon weapon)
    {
        // For example, a streak of 3 adds 30 bonus damage.
        weapon.bonusDamage = 10 * hurtStreak;
    }

    private void OnWeaponFinishHandlingCollision(Weapon weapon)
    {
        collidedWeapons.Add(weapon);
        flyingWeapons.Remove(weapon);
        hurtStreak = (weapon.Hurt) ? hurtStreak + 1 : 0;

        if (trackCount)
        {
            WeaponIsUp();
        }
    }

    private void WeaponIsUp()
    {
        if (!AnyPlayerWeapon)
            Messenger.Broadcast(Events.WEAPON_IS_UP);
    }

    public void SetWeapon(int newValue)
    {
        // Zero or a negative value turns counting off and leaves restAmount as it was. For
        // example, 5 resets the count to 0 and then broadcasts 5.
        trackCount = newValue > 0;

        if (!trackCount)
            return;

        restAmount = 0;

        ChangeRestOn(newValue);
    }

    private void ChangeRestOn(int amount)
    {
        // A change that would go below zero is dropped without a broadcast.
        if (restAmount + amount < 0)
            return;

        restAmount += amount;

        Messenger<int>.Broadcast(Events.WEAPON_REST, restAmount);
    }

    public void PrespawnSelected(int amount)
    {
        // The selected shop item's ID must be a key in weapons.
        PrefabPoolingSystem2D.Prespawn(weapons[ShopManager.Instance.selected.data.ID].prefab, amount);
    }

    public void GiveSelected(ICanHandleWeapon weaponTaker)
    {
        GiveSelectedDelay(weaponTaker, 0f);
    }

    public void GiveSelectedDelay(ICanHandleWeapon weaponTaker, float secondsDelay)
    {
        // The second coroutine leaves at once if the despawn loop is already running.
        StartCoroutine(CR_GiveDelay(weaponTaker, secondsDelay));
        StartCoroutine(CR_RemoveInvisible());
    }

    private void LoadPrefabs()
    {
        var shopInfo = Resources.Load("Shop/Shop Info") as ShopInfo;

        var itemsInfo = shopInfo.items;

        for (int i = 0; i < itemsInfo.Length; i++)
        {
            var weapon = new WeaponInitData()
            {
                prefab = itemsInfo[i].prefab,
                damage = itemsInfo[i].damage
            };

            weapons.Add(itemsInfo[i].ID, weapon);
            mapIdWeapon.Add(itemsInfo[i].ID, itemsInfo[i].prefab);
        }
    }

    public void Select(string id)
    {
        // IDs that are not in Shop Info are ignored. For a known ID, ShopManager may only suggest
        // a purchase instead of selecting the item.
        if (!mapIdWeapon.ContainsKey(id))
            return;

        ShopManager.Instance.Select(id);
    }

    private IEnumerator<WaitForSeconds> CR_GiveDelay(ICanHandleWeapon weaponTaker, float secondsDelay)
    {
        // CanHandleWeapon is checked once, before the delay, and not again afterwards.
        if (weaponTaker.CanHandleWeapon == false)
            yield break;

        yield return new WaitForSeconds(secondsDelay);

        // The selected item is read after the delay, so a selection change during the wait takes
        // effect. The weapon is rotated about Z by its prefab's InitialThrowingAngle.
        var weaponObject = PrefabPoolingSystem2D.Spawn(weapons[ShopManager.Instance.selected.data.ID].prefab, weaponTaker.WeaponContainer, Quaternion.AngleAxis(weapons[ShopManager.Instance.selected.data.ID].prefab.GetComponent<Weapon>().InitialThrowingAngle, Vector3.forward));

        weaponObject.GetComponent<Weapon>().initialDamage = weapons[ShopManager.Instance.selected.data.ID].damage;

        weaponTaker.CurrentWeapon = weaponObject.GetComponent<Weapon>();
    }

    private IEnumerator<WaitForSeconds> CR_RemoveInvisible()
    {
        //If already simulating, return :)
        if (trackInvisibleWeapon)
            yield break;

        WaitForSeconds wfs = new WaitForSeconds(1f);

        trackInvisibleWeapon = true;

        float despawnRadiusSqr = despawnRadius * despawnRadius;

        // Runs once a second until StopAllCoroutines and needs PlayerManager's currentObject to
        // exist on every pass.
        while (true)
        {
            // Walking backwards keeps the remaining indices valid after each removal.
            for (int i = flyingWeapons.Count - 1; i >= 0; i--)
            {
                // The Vector3 difference converts to Vector2 and drops z, so distance is measured
                // in the XY plane against the squared radius.
                if (Vector2.SqrMagnitude(PlayerManager.Instance.currentObject.transform.position - flyingWeapons[i].transform.position) > despawnRadiusSqr)
                {
                    PrefabPoolingSystem2D.Despawn(flyingWeapons[i].gameObject);
                    flyingWeapons.Remove(flyingWeapons[i]);
                }
            }

            for (int i = collidedWeapons.Count - 1; i >= 0; i--)
            {
                if (Vector2.SqrMagnitude(PlayerManager.Instance.currentObject.transform.position - collidedWeapons[i].transform.position) > despawnRadiusSqr)
                {
                    PrefabPoolingSystem2D.Despawn(collidedWeapons[i].gameObject);
                    collidedWeapons.Remove(collidedWeapons[i]);
                }
            }

            yield return wfs;
        }
    }
}
