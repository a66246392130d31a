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
        CheckInstance(Singleton<GameManager>.Instance, gameManagerPrefab);
        CheckInstance(Singleton<GUIManager>.Instance, GUIControllerPrefab);
        CheckInstance(Singleton<AdsManager>.Instance, ADsManagerPrefab);
        CheckInstance(Singleton<BotManager>.Instance, botManagerPrefab);
        CheckInstance(Singleton<PlayerManager>.Instance, playerManagerPrefab);
        CheckInstance(Singleton<ShopManager>.Instance, shopManagerPrefab);
        CheckInstance(Singleton<WeaponManager>.Instance, weaponManagerPrefab);
        CheckInstance(Singleton<AudioManager>.Instance, audioManagerPrefab);
        CheckInstance(Singleton<DataManager>.Instance, dataManagerPrefab);
    }

    protected override void OnDestroy()
    {
        if (Singleton<GUIManager>.Instance != null)
            Singleton<GUIManager>.Instance.Reset();

        PrefabPoolingSystem2D.Reset();

        if (Singleton<AdsManager>.Instance != null)
            Singleton<AdsManager>.Instance.Reset();

        if (Singleton<BotManager>.Instance != null)
            Singleton<BotManager>.Instance.Reset();

        if (Singleton<WeaponManager>.Instance != null)
            Singleton<WeaponManager>.Instance.Reset();

        if (Singleton<PlayerManager>.Instance != null)
            Singleton<PlayerManager>.Instance.Reset();

        if (Singleton<GameManager>.Instance != null)
            Singleton<GameManager>.Instance.Reset();

        if (Singleton<ShopManager>.Instance != null)
            Singleton<ShopManager>.Instance.Reset();

        if (Singleton<AudioManager>.Instance != null)
            Singleton<AudioManager>.Instance.Reset();

        if (Singleton<DataManager>.Instance != null)
            Singleton<DataManager>.Instance.Reset();

        base.OnDestroy();
    }

    private void CheckInstance<T>(T manager, GameObject managerPrefab)
    {
        if (manager == null)
            Instantiate(managerPrefab, Vector3.zero, Quaternion.identity);
    }
}
