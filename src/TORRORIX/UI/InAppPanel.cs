/*
 * One in-app purchase item for the generic list. Initialize stores the data, takes the given click
 * event, adds this object's ButtonClickEvents handler to it, fills icons, texts and colors, and
 * shows the object. UpdatePanel turns every element and the button on and replaces the cost text
 * with the status's localized cost. Self returns this component so GetPanel can hand it back.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class InAppPanel : MonoBehaviour, IIdentificatorComponent, IInteractablePanel<InAppData, InAppStatus>
    {
        public Image item;
        public Text itemDescription;
        public Image itemDescriptionIcon;
        public Text cost;
        public Image costBackground;
        public Button button;

        InAppData data;

        public string ID { get; set; }
        public Component Self { get { return this; } }

        public void Initialize(InAppData data, Button.ButtonClickedEvent buttonEvent)
        {
            this.data = data;
            // The GameObject must carry a ButtonClickEvents component, since its handler is added
            // without a check.
            var clickEvent = GetComponent<ButtonClickEvents>();
            //Creating events
            this.button.onClick = buttonEvent;
            this.button.onClick.AddListener(clickEvent.OnClickButtonEvents);

            this.item.sprite = data.itemIcon;

            this.itemDescription.text = data.itemDescription;
            this.itemDescription.color = data.itemDescriptionColor;
            this.itemDescriptionIcon.sprite = data.itemDescriptionIcon;
            // The description icon takes the description color, and the cost background takes the
            // cost color.
            this.itemDescriptionIcon.color = data.itemDescriptionColor;

            this.cost.text = data.cost;
            this.cost.color = data.costColor;
            this.costBackground.sprite = data.costIcon;
            this.costBackground.color = data.costColor;
            // ID is what ScrollableSelection.GetPanel matches status entries against.
            this.ID = data.ID;

            gameObject.SetActive(true);
        }
        public void UpdatePanel(InAppStatus status)
        {
            button.interactable = true;
            this.button.gameObject.SetActive(true);
            this.item.gameObject.SetActive(true);
            this.itemDescription.gameObject.SetActive(true);
            this.itemDescriptionIcon.gameObject.SetActive(true);
            // Replaces the cost text Initialize set from data.cost.
            this.cost.text = status.localizedCost;
            this.cost.gameObject.SetActive(true);
            this.costBackground.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
