/*
 * Shows a modal dialog built from a ModalPanelDetails. Choice first hides every optional element,
 * then turns on only the question, icons, alt text and buttons whose data is present, and finally
 * activates modalPanelObject. Each button it shows gets ClosePanel plus its own action, so
 * clicking it hides the dialog. The icons container is shown when either icon or the alt text is
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Input for ModalPanel.Choice: a null or empty string, a null sprite or null button 2 or 3 details
/// leave that element hidden. Choice reads eventButton1Details without a null check, so it must
/// always be set.
/// </summary>
public class ModalPanelDetails
{
	public string question;

	public Sprite icon1;
	public Color icon1Color;

	public Sprite icon2;
	public Color icon2Color;

	public string altText;

	public EventButtonDetails eventButton1Details;

	public EventButtonDetails eventButton2Details;

	public EventButtonDetails eventButton3Details;
}
public class ModalPanel : MonoBehaviour
{
		public Text question;
		public Image icon1, icon2;
		public Text altText;
		public Button button1, button2, button3;
		public Text button1Text, button2Text, button3Text;
		public GameObject iconsObjects;
		public GameObject modalPanelObject;
        public void Choice(ModalPanelDetails details)
        {
			// Hiding everything first stops elements from an earlier call staying visible when the
			// new details leave them out.
			this.button1.gameObject.SetActive(false);
			this.button2.gameObject.SetActive(false);
			this.button3.gameObject.SetActive(false);
			this.icon1.gameObject.SetActive(false);
			this.icon2.gameObject.SetActive(false);
			this.question.gameObject.SetActive(false);
			this.altText.gameObject.SetActive(false);
			this.iconsObjects.SetActive(false);
			if (!String.IsNullOrEmpty(details.question))
			{
				question.text = details.question;
				question.gameObject.SetActive(true);
			}
				
			if (details.icon1 != null)
			{
				this.icon1.overrideSprite = details.icon1;
				this.icon1.color = details.icon1Color;
				this.icon1.gameObject.SetActive(true);
				this.iconsObjects.SetActive(true);
			}
			if (details.icon2 != null)
			{
				this.icon2.overrideSprite = details.icon2;
				this.icon2.color = details.icon2Color;
				this.icon2.gameObject.SetActive(true);
				this.iconsObjects.SetActive(true);
			}
			if (!String.IsNullOrEmpty(details.altText)){
				this.altText.text = details.altText;
				this.altText.gameObject.SetActive(true);
				this.iconsObjects.SetActive(true);
			}

			// Button 1 is shown on every call; only buttons 2 and 3 are optional.
			this.button1Text.text = details.eventButton1Details.text;
			// RemoveAllListeners clears runtime listeners from earlier calls so a reused panel
			// does not fire old actions; listeners set in the Inspector are not removed by it.
			this.button1.onClick.RemoveAllListeners();
			this.button1.onClick.AddListener(ClosePanel);
			if (details.eventButton1Details.action != null)
				this.button1.onClick.AddListener(details.eventButton1Details.action);
            this.button1.gameObject.SetActive(true);

			if (details.eventButton2Details != null)
			{
				this.button2Text.text = details.eventButton2Details.text;
				this.button2.onClick.RemoveAllListeners();
				this.button2.onClick.AddListener(ClosePanel);
				if (details.eventButton2Details.action != null)
					this.button2.onClick.AddListener(details.eventButton2Details.action);
				this.button2.gameObject.SetActive(true);
			}
			if (details.eventButton3Details != null)
			{
				this.button3Text.text = details.eventButton3Details.text;
				this.button3.onClick.RemoveAllListeners();
				this.button3.onClick.AddListener(ClosePanel);
				if (details.eventButton3Details.action != null)
					this.button3.onClick.AddListener(details.eventButton3Details.action);
				this.button3.gameObject.SetActive(true);
			}
			this.modalPanelObject.SetActive(true);
        }

        /// <summary>
        /// Only deactivates the root object; the elements keep their state until the next Choice
        /// resets them.
        /// </summary>
        void ClosePanel()
        {
            this.modalPanelObject.SetActive(false);
        }
}
