using UnityEngine;

/// <summary>
/// Компонент, проделывающий общую работу по соединению уровня к определённому узлу
/// </summary>
public class LevelPart : MonoBehaviour, IPoolableComponent {
    
    /// <summary>
    /// Левый узел
    /// </summary>
    [SerializeField]
    private PlatformNode left;

    /// <summary>
    /// Правый узел
    /// </summary>
    [SerializeField]
    private PlatformNode right;

    /// <summary>
    /// Направление, от которого произошёл выход из другого уровня
    /// </summary>
    public ConnectionDirection connectionDirection;

    /// <summary>
    /// Returns null when that side is already connected.
    /// </summary>
    public Transform LeftNode() {
        return left.Node;
    }

    public Transform RightNode() {
        return right.Node;
    }

    private void WasConnected(PlatformNode platformNode, bool connected) {
        platformNode.WasConnected(connected);
    }

    public void RightNodeWasConnected() {
        WasConnected(right, true);
    }

    public void LeftNodeWasConnected() {
        WasConnected(left, true);
    }

    public void Exit(ConnectionDirection direction) {
        // Stored before the broadcast so listeners can read the exit side.
        connectionDirection = direction;
        Messenger<LevelPart>.Broadcast("PLAYER_EXIT_LEVEL_PART", this);
    }

    public void Enter() {
        Messenger<LevelPart>.Broadcast("PLAYER_ENTER_LEVEL_PART", this);
    }

    #region IPoolableComponent

    public void Spawned() {

    }

    public void Despawned() {
        // Pooled parts return with both nodes free and no direction.
        connectionDirection = ConnectionDirection.None;
        WasConnected(left, false);
        WasConnected(right, false);
    }
    
    #endregion
}
