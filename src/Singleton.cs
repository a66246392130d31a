using UnityEngine;

/// <summary>
/// A manager that lives for the whole game: the first instance is kept across scenes and
/// initialized; any later copy destroys itself.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    /// <summary>
    /// Null until an instance has awoken, and again once it is destroyed.
    /// </summary>
    public static T Instance
    {
        get { return instance ? instance : null; }
    }

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    protected abstract void Initialize();

    public abstract void Reset();
}
