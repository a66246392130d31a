using UnityEngine;

/// <summary>
/// A scene anchor for one part of the tutorial step with index order.
/// </summary>
public class TutorialContainer : MonoBehaviour
{
    public TutorialPartType type;
    public int order;
}
