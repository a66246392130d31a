using UnityEngine;

namespace TORRORIX.Utility
{
    /// <summary>
    /// Bring Transforms to the front when this OnEnable is called;
    /// </summary>
    public class OnEnableBringToFront : MonoBehaviour
    {
        public Transform[] toFront;

        private void OnEnable()
        {
            // Processed in array order, so among shared siblings the last entry ends up frontmost.
            for (int i = 0; i < toFront.Length; i++)
            {
                toFront[i].SetAsLastSibling();
            }
        }
    }
}
