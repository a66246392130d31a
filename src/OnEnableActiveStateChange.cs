/*
 * Toggles other GameObjects whenever this component is enabled or disabled. On each change it
 * first deactivates its deactivate list and then activates its activate list. An object listed in
 * both therefore ends up active.
 */
using UnityEngine;

public class OnEnableActiveStateChange : MonoBehaviour {

    [Header("OnEnable")]
    public GameObject[] activateOnEnable;
    public GameObject[] deactivateOnEnable;
    
    [Header("OnDisable")]
    public GameObject[] activateOnDisable;
    public GameObject[] deactivateOnDisable;

    void OnEnable()
    {
        for (int i = 0; i < deactivateOnEnable.Length; i++)
        {
            deactivateOnEnable[i].SetActive(false);
        }

        for (int i = 0; i < activateOnEnable.Length; i++)
        {
            activateOnEnable[i].SetActive(true);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < deactivateOnDisable.Length; i++)
        {
            deactivateOnDisable[i].SetActive(false);
        }

        for (int i = 0; i < activateOnDisable.Length; i++)
        {
            activateOnDisable[i].SetActive(true);
        }
    }
}
