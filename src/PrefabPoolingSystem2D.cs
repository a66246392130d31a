using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of instances per prefab. A despawned object is deactivated and reused by the next spawn
/// of its prefab; every IPoolableComponent in it is told of both.
/// </summary>
public static class PrefabPoolingSystem2D
{
    private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Quaternion.identity);
    }

    /// <summary>
    /// Placed at the parent's origin, rotated by rotation relative to it.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, Quaternion rotation)
    {
        GameObject go = Take(prefab);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = rotation;
        return Activate(go);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = Take(prefab);
        go.transform.SetParent(null, false);
        go.transform.position = position;
        go.transform.rotation = rotation;
        return Activate(go);
    }

    /// <summary>
    /// Objects not spawned from a pool are destroyed instead.
    /// </summary>
    public static void Despawn(GameObject go)
    {
        GameObject prefab;
        if (!prefabOfInstance.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }
        foreach (IPoolableComponent poolable in go.GetComponentsInChildren<IPoolableComponent>(true))
            poolable.Despawned();
        go.SetActive(false);
        pools[prefab].Push(go);
    }

    /// <summary>
    /// Adds amount inactive instances to the prefab's pool.
    /// </summary>
    public static void Prespawn(GameObject prefab, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            GameObject go = Create(prefab);
            go.SetActive(false);
            pools[prefab].Push(go);
        }
    }

    /// <summary>
    /// Forgets every pool; their objects go with the scene that held them.
    /// </summary>
    public static void Reset()
    {
        pools.Clear();
        prefabOfInstance.Clear();
    }

    private static GameObject Take(GameObject prefab)
    {
        Stack<GameObject> pool;
        if (pools.TryGetValue(prefab, out pool) && pool.Count > 0)
            return pool.Pop();
        return Create(prefab);
    }

    private static GameObject Create(GameObject prefab)
    {
        if (!pools.ContainsKey(prefab))
            pools[prefab] = new Stack<GameObject>();
        GameObject go = Object.Instantiate(prefab);
        prefabOfInstance[go] = prefab;
        return go;
    }

    private static GameObject Activate(GameObject go)
    {
        go.SetActive(true);
        foreach (IPoolableComponent poolable in go.GetComponentsInChildren<IPoolableComponent>(true))
            poolable.Spawned();
        return go;
    }
}
