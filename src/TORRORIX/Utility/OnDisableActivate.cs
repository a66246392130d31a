using UnityEngine;

namespace TORRORIX.Utility
{
    /// <summary>
    /// Activate specifical gameObjects when this OnDisable is called;
    /// </summary>
    public class OnDisableActivate : MonoBehaviour
    {
        public GameObject[] toActivate;

        private void OnDisable()
        {
            // Every entry must be non-null. OnDisable also runs when this object is destroyed.
            for (int i = 0; i < toActivate.Length; i++)
            {
                toActivate[i].SetActive(true);
            }
        }
    }
}
