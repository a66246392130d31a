/*
 * Plays a click sound when the Button on the same object is pressed, if there is one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI {
    
    public class ButtonClickEvents : MonoBehaviour {

        public AudioClipSettings buttonClip;

        /// <summary>
        /// Static, so the first button to wake sets the clip for all; volume, pitch, blend and loop
        /// still come from each instance.
        /// </summary>
        private static AudioKey audioKey;

        private void Awake() {
            if (audioKey == null) {
                audioKey = new AudioKey();
                audioKey.clip = buttonClip.clip;
                audioKey.owner = null;
            }

            Button button = GetComponent<Button>();
            if (button != null) {
                button.onClick.AddListener(OnClickButtonEvents);
            }
        }

        public void OnClickButtonEvents() {
            AudioManager.Instance.PlaySound(audioKey, buttonClip.volume, buttonClip.pitch, buttonClip.spatialBlend, buttonClip.loop);
        }

    }
}
