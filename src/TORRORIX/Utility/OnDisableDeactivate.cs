using UnityEngine;

namespace TORRORIX.Utility
{
    /// <summary>
    /// Deactivate specifical gameObjects when this OnDisable is called;
    /// </summary>
    public class OnDisableDeactivate : MonoBehaviour
    {
        public GameObject[] toDeactivate;

        private void OnDisable()
        {
            // Every entry must be non-null. OnDisable also runs when this object is destroyed.
            for (int i = 0; i < toDeactivate.Length; i++)
            {
                toDeactivate[i].SetActive(false);
            }
        }
    }
}
