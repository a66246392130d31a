/*
 * Shows a modal result panel. Activate first hides every optional part, then turns on only what
 * WinPanelDetails supplies: message, icon, two extra texts and up to three buttons. Each button
 * closes the modal and then runs its supplied action. HideButtons and ShowButtons toggle the whole
 * button row on their own. BringToBack moves its object to the first sibling slot each time it is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI
{
    public class BringToBack : MonoBehaviour
    {

        private void OnEnable()
        {
            transform.SetAsFirstSibling();
        }
    }
    /// <summary>
    /// Icon and optional click action for one WinPanel button; with a null action the button only
    /// closes the panel.
    /// </summary>
    public class WinButtonDetails
    {
        public Sprite icon;
        public UnityEngine.Events.UnityAction action;
    }
    public class WinPanel : MonoBehaviour
    {
        public Text message;
        public GameObject modalPanelObject;
        public GameObject additionalPanel;
        public GameObject rewardPanel;
        public GameObject buttonsPanel;
        public Image additionalIcon;
        public Text additionalText1;
        public Text additionalText2;

        public Button button1;
        public Button button2;
        public Button button3;
        public Image button1Image;
        public Image button2Image;
        public Image button3Image;

        public void Activate(WinPanelDetails details)
        {
            // Everything is reset first, so parts shown by an earlier call stay hidden unless this
            // call supplies them again.
            button1.gameObject.SetActive(false);
            button2.gameObject.SetActive(false);
            button3.gameObject.SetActive(false);
            additionalPanel.SetActive(false);
            additionalText1.gameObject.SetActive(false);
            additionalText2.gameObject.SetActive(false);
            additionalIcon.gameObject.SetActive(false);
            rewardPanel.SetActive(false);
            message.gameObject.SetActive(false);

            if (!string.IsNullOrEmpty(details.mainText))
            {
                message.text = details.mainText;
                message.gameObject.SetActive(true);
            }
            // The icon and the second text turn on both the additional and reward panels. The
            // first text turns on only the additional panel, so a call with only additionalText1
            // leaves the reward panel hidden.
            if (details.additionalIcon != null)
            {
                additionalIcon.sprite = details.additionalIcon;
                additionalIcon.gameObject.SetActive(true);
                additionalPanel.SetActive(true);
                rewardPanel.SetActive(true);
            }
            if (!string.IsNullOrEmpty(details.additionalText2))
            {
                additionalText2.text = details.additionalText2;
                additionalText2.gameObject.SetActive(true);
                  additionalPanel.SetActive(true);
                rewardPanel.SetActive(true);
            }
            if (!string.IsNullOrEmpty(details.additionalText1))
            {
                additionalText1.text = details.additionalText1;
                additionalText1.gameObject.SetActive(true);
                additionalPanel.SetActive(true);
            }

            // Button 1 is always shown and its details are read without a check, so button1Details
            // must be set.
            button1Image.sprite = details.button1Details.icon;
            // Clearing code-added listeners keeps repeated Activate calls from stacking actions.
            // ClosePanel is added before the action, so the panel closes first.
            button1.onClick.RemoveAllListeners();
            button1.onClick.AddListener(ClosePanel);
            if(details.button1Details.action != null)
                button1.onClick.AddListener(details.button1Details.action);
            button1.gameObject.SetActive(true);

            // Buttons 2 and 3 appear only when their details are non-null; otherwise they stay
            // hidden from the reset.
            if (details.button2Details != null)
            {
                button2Image.sprite = details.button2Details.icon;
                button2.onClick.RemoveAllListeners();
                button2.onClick.AddListener(ClosePanel);
                if(details.button2Details.action != null)
                    button2.onClick.AddListener(details.button2Details.action);
                button2.gameObject.SetActive(true);
            }

            if (details.button3Details != null)
            {
                button3Image.sprite = details.button3Details.icon;
                button3.onClick.RemoveAllListeners();
                button3.onClick.AddListener(ClosePanel);
                if(details.button3Details.action != null)
                    button3.onClick.AddListener(details.button3Details.action);
                button3.gameObject.SetActive(true);
            }
            modalPanelObject.SetActive(true);
        }

        public void HideButtons()
        {
            buttonsPanel.SetActive(false);
        }

        public void ShowButtons()
        {
            buttonsPanel.SetActive(true);
        }

        private void ClosePanel()
        {
            modalPanelObject.SetActive(false);
        }

    }

    /// <summary>
    /// Input to WinPanel.Activate: a null or empty string, a null icon or null button details leave
    /// that part hidden.
    /// </summary>
    public class WinPanelDetails
    {
        public string mainText;
        public Sprite additionalIcon;
        public string additionalText1;
        public string additionalText2;

        public WinButtonDetails button1Details;
        public WinButtonDetails button2Details;
        public WinButtonDetails button3Details;
    } 
}
