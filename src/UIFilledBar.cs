/*
 * Shows current and max truncated and fills the image by their ratio: 7.9 of 10 shows 7/10 and
 * fills 0.79.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFilledBar : MonoBehaviour {

    public Text statsText;
    public Image statsImage;

    public void UpdateStats(float current, float max)
    {
        statsText.text = string.Format("{0}/{1}", (int)current, (int)max);

        statsImage.fillAmount = current / max;
    }
    }
