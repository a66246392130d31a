using UnityEngine;

namespace TORRORIX.Utility
{
    /// <summary>
    /// Deactivate specifical gameObjects when this OnEnable is called;
    /// </summary>
    public class OnEnableDeactivate : MonoBehaviour
    {
        public GameObject[] toDeactivate;

        private void OnEnable()
        {
            // Runs on every enable, including the first. Entries must be non-null.
            for (int i = 0; i < toDeactivate.Length; i++)
            {
                toDeactivate[i].SetActive(false);
            }
        }
    }
}
