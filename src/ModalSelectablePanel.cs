/*
 * Fills one selectable list item from SelectableDetails and later toggles its parts from a
 * SelectableStatus. Every UI reference is optional: each step checks its field before touching it,
 * so a prefab may leave any element out. Initialize hides all elements, then shows each one whose
 * data is present. UpdatePanel only switches visibility and button interactivity, leaving sprites,
 * texts and colors as Initialize set them. ID is copied from the info so the owning list can find
 * this item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalSelectablePanel : MonoBehaviour
{
    public string ID;
    public Text description;
    public Text description2;
    public Image lockImage;
    public Image checkedImage;
    public Image mainImage;
    public RawImage mainImageRawAlt;
    public Button button;

    /// <summary>
    /// details and details.info must be non-null; the fields inside info may be null or empty.
    /// </summary>
    public virtual void Initialize(SelectableDetails details)
    {
        if (description != null)
            description.gameObject.SetActive(false);
        if (description2 != null)
            description2.gameObject.SetActive(false);
        if (lockImage != null)
            lockImage.gameObject.SetActive(false);
        if (checkedImage != null)
            checkedImage.gameObject.SetActive(false);
        if (mainImage != null)
            mainImage.gameObject.SetActive(false);
        if (mainImageRawAlt != null)
            mainImageRawAlt.gameObject.SetActive(false);
        if (button != null)
            button.gameObject.SetActive(false);
        
        if (details.action != null && button != null)
        {
            // The button takes the event object from details in place of its own, and a locked
            // item keeps a visible but non-interactable button.
            button.onClick = details.action;
            button.gameObject.SetActive(true);
            button.interactable = !details.info.locked;
        }
        if (details.info.iconMain != null && mainImage != null)
        {
            mainImage.sprite = details.info.iconMain;
            mainImage.color = details.info.iconMainColor;
            mainImage.gameObject.SetActive(true);
        }
        if (details.info.iconMainAlt != null && mainImageRawAlt != null)
        {
            mainImageRawAlt.texture = details.info.iconMainAlt;
            mainImageRawAlt.gameObject.SetActive(true);
        }
        if (!string.IsNullOrEmpty(details.info.description1) && description != null)
        {
            description.text = details.info.description1;
            description.color = details.info.description1Color;
            description.gameObject.SetActive(true);
        }
        if (!string.IsNullOrEmpty(details.info.description2) && description2 != null)
        {
            description2.text = details.info.description2;
            description2.color = details.info.description2Color;
            description2.gameObject.SetActive(true);
        }
        // Check and lock sprites are applied whenever given, but the images only appear when
        // chosen or locked; UpdatePanel can show them later without resetting sprites.
        if (details.info.checkedIcon != null && checkedImage != null)
        {
            checkedImage.sprite = details.info.checkedIcon;
            checkedImage.color = details.info.checkedIconColor;
            if (details.info.chosen)
            {
                checkedImage.gameObject.SetActive(true);
            }
        }
        if (details.info.lockIcon != null && lockImage != null)
        {
            lockImage.sprite = details.info.lockIcon;
            lockImage.color = details.info.lockColor;
            if (details.info.locked)
            {
                lockImage.gameObject.SetActive(true);
            }
        }
        
        // GetPanel in ScrollableSelection matches statuses against this value.
        ID = details.info.ID;
    }

    public virtual void UpdatePanel(SelectableStatus selectableStatus)
    {
        // Each status flag sets its element's visibility directly; for example locked = true shows
        // the lock image and makes the button non-interactable.
        if(button)
        {
            button.gameObject.SetActive(selectableStatus.button);
            button.interactable = !selectableStatus.locked;
        }
        if (description)
            description.gameObject.SetActive(selectableStatus.description1);
        if (description2)
            description2.gameObject.SetActive(selectableStatus.description2);
        if (lockImage)
            lockImage.gameObject.SetActive(selectableStatus.locked);
        if (checkedImage)
            checkedImage.gameObject.SetActive(selectableStatus.chosen);
        if (mainImage)
            mainImage.gameObject.SetActive(selectableStatus.mainImage);
        if (mainImageRawAlt)
            mainImageRawAlt.gameObject.SetActive(selectableStatus.mainImageRawAlt);
    }
}
