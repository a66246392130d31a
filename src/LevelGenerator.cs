/*
 * Builds an endless strip of pooled level parts, each new one placed so that its right node meets
 * the left node of the last part spawned. Activate lays out three parts. After that, each
 * PLAYER_EXIT_LEVEL_PART message adds one more on the left, and each PLAYER_ENTER_LEVEL_PART
 * message despawns the oldest part once four are queued. Prefabs are taken in round-robin order,
 * starting from index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : SingletonDestroyable<LevelGenerator> {

    /// <summary>
    /// /// Префабы уровней
    /// </summary>
    public GameObject[] levelPartPrefabs;

    /// <summary>
    /// Крайний созданный
    /// </summary>
    private LevelPart lastConnected;

    /// <summary>
    /// Текущий выбранный
    /// </summary>
    private int spawnElement;

    /// <summary>
    /// Очередь активных объектов
    /// </summary>
    private Queue<GameObject> activeParts = new Queue<GameObject>();

    /// <summary>
    /// Цвет левел партов
    /// </summary>
    private Color levelPartColor;

    protected override void Initialize() {
        AddListeners();
    }

    public void Activate(Color backgroundCameraColor, Color backgroundGameColor) {
        Camera.main.backgroundColor = backgroundCameraColor;
        levelPartColor = backgroundGameColor;

        spawnElement = 0;
        // Activate reads indices 0 and 1, so levelPartPrefabs needs at least two entries.
        PrefabPoolingSystem2D.Prespawn(levelPartPrefabs[0], 2);
        PrefabPoolingSystem2D.Prespawn(levelPartPrefabs[1], 2);
        ConnectToPart(null);
        ConnectToLastConnected(ConnectionDirection.Left);
        ConnectToLastConnected(ConnectionDirection.Left);
    }

    protected override void OnDestroy() {
        RemoveListeners();
        base.OnDestroy();
    }

    private void AddListeners() {
        Messenger<LevelPart>.AddListener("PLAYER_EXIT_LEVEL_PART", OnPlayerExitLevelPart);
        Messenger<LevelPart>.AddListener("PLAYER_ENTER_LEVEL_PART", OnPlayerEnterLevel);
    }

    private void RemoveListeners() {
        Messenger<LevelPart>.RemoveListener("PLAYER_EXIT_LEVEL_PART", OnPlayerExitLevelPart);
        Messenger<LevelPart>.RemoveListener("PLAYER_ENTER_LEVEL_PART", OnPlayerEnterLevel);
    }

    private void OnPlayerExitLevelPart(LevelPart levelPart) {
        // The new part always goes on the left, whatever direction the player left by.
        ConnectToLastConnected(ConnectionDirection.Left);
    }

    private void OnPlayerEnterLevel(LevelPart levelPart) {
        // With four parts queued, the oldest is returned to the pool; the queue then holds three
        // until the next spawn.
        if (activeParts.Count == 4) {
            PrefabPoolingSystem2D.Despawn(activeParts.Dequeue());
        }
    }

    /// <summary>
    /// Создаёт уровень, присоединённый слева или справа к конкретному уровню
    /// </summary>
    /// <param name="currentPart">Уровень к кторому надо присоединиться</param>
    private void ConnectToPart(LevelPart currentPart) {
        Vector3 position = Vector3.zero;

        // Round-robin choice: with three prefabs, index 2 wraps to 0.
        spawnElement = (spawnElement + 1) % levelPartPrefabs.Length;
        LevelPart nextPart = levelPartPrefabs[spawnElement].GetComponent<LevelPart>();

        if (currentPart != null) {
            if (currentPart.connectionDirection == ConnectionDirection.Left) {
                // Node returns null once a node is connected, so an already used left node stops
                // the spawn and undoes the index step.
                if (currentPart.LeftNode() == null) {
                    spawnElement = (spawnElement - 1) % levelPartPrefabs.Length;
                    return;
                }
                position = currentPart.LeftNode().position;

                Vector3 connectPositionOffset = Vector3.Scale(nextPart.RightNode().localScale, nextPart.RightNode().localPosition);
                // The new part's right node offset, scaled by node and part scale, is subtracted
                // so that node lands on the target: a left node at (-10,0) and a right node local
                // (4,0), all scales 1, gives a spawn at (-14,0).
                position -= Vector3.Scale(connectPositionOffset, nextPart.transform.localScale);

                // Marking both nodes connected keeps them from being used again until Despawned
                // resets them.
                currentPart.LeftNodeWasConnected();
            } else if (currentPart.connectionDirection == ConnectionDirection.Right && currentPart.RightNode()==null) {
                spawnElement = (spawnElement - 1) % levelPartPrefabs.Length;
                return;
            }
        }
            
        GameObject goPart = PrefabPoolingSystem2D.Spawn(levelPartPrefabs[spawnElement], position, Quaternion.identity);
        lastConnected = goPart.GetComponent<LevelPart>();
        if (currentPart != null) {
            switch (currentPart.connectionDirection) {
                case ConnectionDirection.Left:
                    lastConnected.RightNodeWasConnected();
                    break;
                case ConnectionDirection.Right:
                    lastConnected.LeftNodeWasConnected();
                    break;
                default:break;
            }
        }

        //Установка Цвета на уровень
        goPart.GetComponent<PooledSortingLayer>().image.color = levelPartColor;

        // The queue order is spawn order, which OnPlayerEnterLevel relies on to drop the oldest
        // part.
        activeParts.Enqueue(goPart);
    }

    /// <summary>
    /// Создаёт инстанс уровня, который присоединён к предыдущему последнему созданному уровню 
    /// Если параметр стоит Right, то инстанс присоединён справа, если Left - слева
    /// </summary>
    /// <param name="direction">Положение нового инстанса относительно эталонного</param>
    private void ConnectToLastConnected(ConnectionDirection direction) {
        // The direction is stored on the part first because ConnectToPart reads it from there.
        lastConnected.connectionDirection = direction;
        ConnectToPart(lastConnected);
    }
}
