/*
 * Shows one story entry. Initialize copies the text, icon, lock sprite, colors and ID from a
 * StoryUIData, and UpdatePanel applies a StoryUIStatus to show the locked or unlocked look.
 * Initialize must run first because UpdatePanel reads the stored data's colors.
 */
namespace TORRORIX.UI
{ 
using UnityEngine;
using UnityEngine.UI;

public class StoryPanel : MonoBehaviour,IIdentificatorComponent,IInteractablePanel<StoryUIData,StoryUIStatus>
{
        public RawImage mainIcon;
        public Text descriptionTop;
        public Text descriptionBottom;
        public Image lockImage;
        public Button button;
        public Image background;

        private StoryUIData data;

        public string ID { get ; set; }
        public Component Self { get { return this; } }

        public void Initialize(StoryUIData data , Button.ButtonClickedEvent buttonEvent)
        {
            this.data = data;

            var clickEvents = GetComponent<ButtonClickEvents>();

            // The caller's event object becomes the click event, and the sibling ButtonClickEvents
            // handler is added to that same shared object.
            this.button.onClick = buttonEvent;
            this.button.onClick.AddListener(clickEvents.OnClickButtonEvents);

            descriptionBottom.text = data.descriptionBottom;
            descriptionTop.text = data.descriptionTop;

            // Both texts start in the locked color; UpdatePanel only recolors the bottom one.
            descriptionTop.color = data.descriptionLockedColor;
            descriptionBottom.color = data.descriptionLockedColor;
            mainIcon.texture = data.mainIcon;

            lockImage.sprite = data.lockIcon;

            background.color = data.backGroundColor;

            ID = data.ID;
        }

        public void UpdatePanel(StoryUIStatus status)
        {
            button.interactable = !status.locked;
            button.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(status.locked);
            descriptionBottom.color = status.locked ? data.descriptionLockedColor : data.descriptionUnlockedColor;
            descriptionBottom.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
