/*
 * Pair of button click events set in the inspector. CreditsSelection hands each pair to one
 * credits panel.
 */
using System;
using UnityEngine.UI;

[System.Serializable]
public class InspectorDoubleButtonEvent {

	public Button.ButtonClickedEvent action1;
	public Button.ButtonClickedEvent action2;

}
