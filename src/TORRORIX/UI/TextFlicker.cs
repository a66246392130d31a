/*
 * Fades a Text's alpha back and forth between 0 and 1 every frame while keeping its starting RGB.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class TextFlicker : MonoBehaviour
    {
        private Text text;

        [SerializeField]
        private float loopTime = 2f;

        private float direction;

        private float currentAlpha;
        private float deltaAlpha;

        private Color initColor;


        private void Start()
        {
            text = GetComponent<Text>();
            if (text == null)
            {
                // With the component disabled Update stops, so Flickering never runs without a
                // Text.
                enabled = false;
            }
            else
            {

                initColor = text.color;
                currentAlpha = initColor.a;
                direction = 1;
                // Alpha change per second: with loopTime 2, alpha moves by 0.5 each second, so a
                // fade from 0 to 1 takes 2 seconds.
                deltaAlpha = 1f / loopTime;
            }
        }

        private void Update()
        {
            Flickering(deltaAlpha * Time.deltaTime);
        }

        private void Flickering(float speed)
        {
            // Direction flips only at the bounds, and the clamp below keeps alpha between 0 and 1
            // so these tests are reached.
            if(currentAlpha >= 1f)
            {
                direction = -1f;
            }
            else if (currentAlpha <= 0f)
            {
                direction = 1f;
            }

            currentAlpha += speed * direction;
            currentAlpha = Mathf.Clamp01(currentAlpha);

            text.color = new Color(initColor.r, initColor.g, initColor.b, currentAlpha);
        }
    }
}
