/*
 * Shop item panel. Initialize hides the lock icon, wires the buy button to the given event plus
 * this object's ButtonClickEvents handler, and fills icons, damage, description and cost from
 * ShopUIData, copying its ID. UpdatePanel shows the button, icons, damage and description, shows
 * the check image when the status is selected, and shows the cost and its icon only while the
 * status is locked. Neither method shows the lock icon again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class ShopPanel : MonoBehaviour, IIdentificatorComponent, IInteractablePanel<ShopUIData, ShopUIStatus>
    {
        public Image itemIcon;
        public Image itemBackground;
        public Image lockIcon;
        public Image checkedImage;
        public Image damageImage;
        public Image costIcon;
        public Text damageAmount;
        public Text description;
        public Text cost;
        public Button buyButton;

        public ShopUIData data;

        public Component Self { get { return this; } }

        public string ID { get; set; }

        public void Initialize(ShopUIData data, Button.ButtonClickedEvent buttonEvent)
        {
            this.lockIcon.gameObject.SetActive(false);
            this.data = data;
            var clickEvent = GetComponent<ButtonClickEvents>();
            //Creating events
            this.buyButton.onClick = buttonEvent;
            this.buyButton.onClick.AddListener(clickEvent.OnClickButtonEvents);

            this.itemIcon.sprite = data.itemIcon;
            this.itemBackground.sprite = data.itemIconBackground;
            this.itemBackground.color = data.itemBackgroundColor;

            // Without a lock sprite the image keeps the sprite and color it had in the prefab.
            if (data.lockIcon != null)
            {
                lockIcon.sprite = data.lockIcon;
                lockIcon.color = data.lockColor;
            }
            checkedImage.sprite = data.checkedIcon;
            checkedImage.color = data.checkedColor;

            damageImage.sprite = data.damageIcon;
            damageImage.color = data.damageColor;
            this.damageAmount.text = data.damageAmount;
            this.damageAmount.color = data.damageColor;

            this.description.text = data.itemDescription;
            this.description.color = data.itemDescriptionColor;

            this.cost.text = data.costAmount;
            this.cost.color = data.costColor;
            this.costIcon.sprite = data.costIcon;
            this.costIcon.color = data.costColor;
            ID = data.ID;

        }
        public void UpdatePanel(ShopUIStatus status)
        {
            // Interactivity does not depend on status here; the lock state shows only through the
            // cost display.
            this.buyButton.interactable = true;
            this.buyButton.gameObject.SetActive(true);
            this.itemIcon.gameObject.SetActive(true);
            this.itemBackground.gameObject.SetActive(true);
            this.checkedImage.gameObject.SetActive(status.selected);

            this.damageImage.gameObject.SetActive(true);
            this.damageAmount.gameObject.SetActive(true);

            this.description.gameObject.SetActive(true);
            // For example locked = true shows cost and costIcon, and locked = false hides both.
            this.cost.gameObject.SetActive(status.locked);
            this.costIcon.gameObject.SetActive(status.locked);
            gameObject.SetActive(true);
        }
    }
}
