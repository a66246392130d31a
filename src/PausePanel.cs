using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public GameObject removeAdButton;

    /// <summary>
    /// Ads are removed, so their offer is hidden.
    /// </summary>
    public void RemoveAdOff()
    {
        removeAdButton.SetActive(false);
    }
}
