using System;
using UnityEngine;

/// <summary>
/// Узел, отвечающий за возможность присоединения к нему другого узла
/// </summary>
[Serializable]
public class PlatformNode {

    /// <summary>
    /// Узел уровня
    /// </summary>
    [SerializeField]
    private Transform node;

    /// <summary>
    /// Присоединён ли узел к какому-либо уровню
    /// </summary>
    private bool connected;

    /// <summary>
    /// Свойство для получения, свободен ли данный узел или нет
    /// </summary>
    public Transform Node {
        // A connected node reads as null, which callers treat as having no free slot.
        get { return connected ? null : node; }
    }

    /// <summary>
    /// Присоединён ли какой-либо другой уровень к этому узлу
    /// </summary>
    /// <param name="connected"></param>
    public void WasConnected(bool connected) {
        // Reset to false on despawn, so pooled parts can connect again.
        this.connected = connected;
    }

}
