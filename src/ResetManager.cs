/*
 * When destroyed, resets the GUI, the prefab pool, and the ads, bot, game and weapon managers,
 * with no null checks, so each of those instances must exist.
 */
using UnityEngine;

public class ResetManager : SingletonDestroyable<ResetManager>
{
    protected override void Initialize()
    {
    }

    protected override void OnDestroy()
    {
        GUIManager.Instance.Reset();

        PrefabPoolingSystem2D.Reset();

        AdsManager.Instance.Reset();

        BotManager.Instance.Reset();
        GameManager.Instance.Reset();

        WeaponManager.Instance.Reset();

        base.OnDestroy();
    }
}
