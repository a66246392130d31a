/*
 * Builds the credits list. It applies the panel data's colors to the title, background and exit
 * button. It then instantiates one button prefab per data panel under content. Each instance's
 * CreditsPanel is initialized with that panel's data and the matching inspector event pair.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI {

	public class CreditsSelection: MonoBehaviour {

		public RectTransform content;
		public GameObject buttonPrefab;

		public Image backgroundImage;
		public Image exitButtonImage;
		public Text titleText;

		public InspectorDoubleButtonEvent[] inspectorButton;

		protected GameObject[] instantiatedItems;

		public void Initialize(CreditsUIPanelData data) {
			titleText.color = data.regularTextColor;
			backgroundImage.color = data.backgroundColor;
			exitButtonImage.color = data.exitButtonColor;
			instantiatedItems = new GameObject[data.panels.Length];
			for (int i = 0; i < instantiatedItems.Length; i++) {
				instantiatedItems[i] = Instantiate(buttonPrefab);
				// Passing false keeps the prefab's local layout values instead of its world
				// position.
				instantiatedItems[i].transform.SetParent(content, false);
				// inspectorButton is indexed in step with data.panels, so it needs at least as
				// many entries. Otherwise an IndexOutOfRangeException is thrown.
				instantiatedItems[i].GetComponent<CreditsPanel>().Initialize(data.panels[i], inspectorButton[i].action1, inspectorButton[i].action2);
			}
		}

	}
	
}
