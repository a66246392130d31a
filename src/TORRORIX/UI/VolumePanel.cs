/*
 * Sets the music and sound slider positions from the given volumes without storing the volumes
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class VolumePanel : MonoBehaviour
    {
        public Slider musicSlider;
        public Slider soundSlider;

        public void Music(float volume)
        {
            musicSlider.value = volume;
        }

        public void Sound(float volume)
        {
            soundSlider.value = volume;
        }
    }
}
