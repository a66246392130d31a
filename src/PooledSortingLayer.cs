using UnityEngine;

/// <summary>
/// The renderer of a pooled level part that is tinted with the level's colour.
/// </summary>
public class PooledSortingLayer : MonoBehaviour
{
    public SpriteRenderer image;
}
