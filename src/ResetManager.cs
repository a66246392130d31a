using UnityEngine;

public class ResetManager : SingletonDestroyable<ResetManager>
{
    protected override void Initialize()
    {
    }

    protected override void OnDestroy()
    {
        Singleton<GUIManager>.Instance.Reset();

        PrefabPoolingSystem2D.Reset();

        Singleton<AdsManager>.Instance.Reset();

        Singleton<BotManager>.Instance.Reset();
        Singleton<GameManager>.Instance.Reset();

        Singleton<WeaponManager>.Instance.Reset();

        base.OnDestroy();
    }
}
