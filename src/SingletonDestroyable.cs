using UnityEngine;

/// <summary>
/// A per-scene singleton: the instance of the loaded scene, cleared when it is destroyed.
/// </summary>
public abstract class SingletonDestroyable<T> : MonoBehaviour where T : SingletonDestroyable<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
        Initialize();
    }

    protected abstract void Initialize();

    protected virtual void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
