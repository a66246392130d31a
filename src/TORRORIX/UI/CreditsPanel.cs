/*
 * Fills one credits entry. The authority and license texts take the data's strings and text color.
 * Each button gets the supplied click event plus the ButtonClickEvents handler from the same
 * GameObject. The texts and buttons are then made active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI {

	public class CreditsPanel: MonoBehaviour {

		public Text authorityText;
		public Button authorityButton;

		public Text licenseText;
		public Button licenseButton;

		public void Initialize(CreditsUIData data, Button.ButtonClickedEvent authorityAction, Button.ButtonClickedEvent licenceAction) {
			// Expects a ButtonClickEvents component on this GameObject.
			ButtonClickEvents clickEvents = GetComponent<ButtonClickEvents>();
			// authority text
			authorityText.text = data.authority;
			authorityText.color = data.textColor;
			authorityText.gameObject.SetActive(true);
			// associated text
			authorityButton.onClick.RemoveAllListeners();
			// Assigning onClick replaces the button's event object with the caller's. The listener
			// added next therefore goes onto the caller's event, and the RemoveAllListeners above
			// cleared only the old object.
			authorityButton.onClick = authorityAction;
			authorityButton.onClick.AddListener(clickEvents.OnClickButtonEvents);
			authorityButton.gameObject.SetActive(true);

			// subtext text
			licenseText.text = data.licenceType;
			licenseText.color = data.textColor;
			licenseText.gameObject.SetActive(true);
			// associated text
			licenseButton.onClick.RemoveAllListeners();
			licenseButton.onClick = licenceAction;
			licenseButton.onClick.AddListener(clickEvents.OnClickButtonEvents);
			licenseButton.gameObject.SetActive(true);
		}

	}

}
