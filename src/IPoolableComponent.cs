/// <summary>
/// Told by PrefabPoolingSystem2D when its object is taken from or returned to the pool.
/// </summary>
public interface IPoolableComponent
{
    void Spawned();
    void Despawned();
}
