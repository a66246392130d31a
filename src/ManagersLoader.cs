/*
 * Makes sure every manager singleton exists by instantiating its prefab when the instance is
 * missing. When the loader is destroyed, it calls Reset on each manager that is present, along
 * with the 2D prefab pool, before its own base cleanup.
 */
using UnityEngine;

public class ManagersLoader : SingletonDestroyable<ManagersLoader>
{
    public GameObject gameManagerPrefab;
    public GameObject GUIControllerPrefab;
    
    public GameObject playerManagerPrefab;
    public GameObject botManagerPrefab;
    
    public GameObject weaponManagerPrefab;

    public GameObject ADsManagerPrefab;
    public GameObject dataManagerPrefab;
    public GameObject shopManagerPrefab;
    public GameObject audioManagerPrefab;

    protected override void Initialize()
    {
        CheckInstance(GameManager.Instance, gameManagerPrefab);
        CheckInstance(GUIManager.Instance, GUIControllerPrefab);
        CheckInstance(AdsManager.Instance, ADsManagerPrefab);
        CheckInstance(BotManager.Instance, botManagerPrefab);
        CheckInstance(PlayerManager.Instance, playerManagerPrefab);
        CheckInstance(ShopManager.Instance, shopManagerPrefab);
        CheckInstance(WeaponManager.Instance, weaponManagerPrefab);
        CheckInstance(AudioManager.Instance, audioManagerPrefab);
        CheckInstance(DataManager.Instance, dataManagerPrefab);
    }

    protected override void OnDestroy()
    {
        // Each manager is checked for null first, so teardown still works when some managers never
        // came up.
        if (GUIManager.Instance != null)
            GUIManager.Instance.Reset();

        PrefabPoolingSystem2D.Reset();

        if (AdsManager.Instance != null)
            AdsManager.Instance.Reset();

        if (BotManager.Instance != null)
            BotManager.Instance.Reset();

        if (WeaponManager.Instance != null)
            WeaponManager.Instance.Reset();

        if (PlayerManager.Instance != null)
            PlayerManager.Instance.Reset();

        if (GameManager.Instance != null)
            GameManager.Instance.Reset();

        if (ShopManager.Instance != null)
            ShopManager.Instance.Reset();

        if (AudioManager.Instance != null)
            AudioManager.Instance.Reset();

        if (DataManager.Instance != null)
            DataManager.Instance.Reset();

        base.OnDestroy();
    }

    /// <summary>
    /// Because T is unconstrained, == null here is a plain reference check rather than
    /// UnityEngine.Object's overloaded equality. A destroyed manager whose reference is still held
    /// therefore counts as present and is not recreated.
    /// </summary>
    private void CheckInstance<T>(T manager, GameObject managerPrefab)
    {
        if (manager == null)
            Instantiate(managerPrefab, Vector3.zero, Quaternion.identity);
    }
}
