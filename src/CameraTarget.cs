using UnityEngine;

/// <summary>
/// Marks the point of the player that the camera follows.
/// </summary>
public class CameraTarget : MonoBehaviour
{
}
