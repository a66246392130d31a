/*
 * Level button that keeps its LevelUIData so UpdatePanel can choose the locked or unlocked
 * description color. Initialize wires the click event plus this object's ButtonClickEvents
 * handler, sets text and lock sprite and copies the ID. UpdatePanel then shows the panel, shows
 * the lock image only when locked and disables the button while locked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class LevelPanel : MonoBehaviour, IIdentificatorComponent, IInteractablePanel<LevelUIData, LevelUIStatus>
    {
        public Text description;
        public Image lockImage;
        public Button button;

        /// <summary>
        /// UpdatePanel reads both description colors from this, so Initialize must run before it.
        /// </summary>
        LevelUIData data;

        public string ID { get; set; }
        public Component Self { get { return this; } }
        
        public void Initialize(LevelUIData data, Button.ButtonClickedEvent buttonEvent)
        {
            this.data = data;
            var clickEvent = GetComponent<ButtonClickEvents>();
            //Creating events
            this.button.onClick = buttonEvent;
            this.button.onClick.AddListener(clickEvent.OnClickButtonEvents);

            this.description.text = data.description;
            // Starts in the locked color until UpdatePanel applies a status.
            this.description.color = data.descriptionLockedColor;

            lockImage.sprite = data.lockIcon;
            lockImage.color = data.lockColor;

            this.ID = data.ID;
        }
        public void UpdatePanel(LevelUIStatus status)
        {
            button.interactable = !status.locked;
            this.button.gameObject.SetActive(true);

            this.lockImage.gameObject.SetActive(status.locked);
            this.description.color = status.locked ? data.descriptionLockedColor : data.descriptionUnlockedColor;
            this.description.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
