using UnityEngine;

namespace TORRORIX.Utility
{
    /// <summary>
    /// Activate specifical gameObjects when this OnEnable is called;
    /// </summary>
    public class OnEnableActivate : MonoBehaviour
    {
        public GameObject[] toActivate;

        private void OnEnable()
        {
            // Runs on every enable, including the first, right after Awake. Entries must be
            // non-null.
            for (int i = 0; i < toActivate.Length; i++)
            {
                toActivate[i].SetActive(true);
            }
        }
    }
}
