// Stand-in for UnityEngine.UI: the components keep their state (texts, colours, sprites, button
// events, slider values); the host reads them and clicks. HorizontalLayoutGroup places its children
// left to right each frame, as the carousels expect. Plain, not Unity.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite, overrideSprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f, maxValue = 1f;
        [SerializeField] private float currentValue;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Clamped to the range; onValueChanged is raised only when the value changes.</summary>
        public float value
        {
            get { return currentValue; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == currentValue) return;
                currentValue = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        void OnEnable() { Layout(); }
        void Update() { Layout(); }

        private void Layout()
        {
            float x = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (!(transform.GetChild(i) is RectTransform child)) continue;
                child.anchoredPosition = new Vector2(x + child.sizeDelta.x / 2f, 0);
                x += child.sizeDelta.x + spacing;
            }
        }
    }
}
