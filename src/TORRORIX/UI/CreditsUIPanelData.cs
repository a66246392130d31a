/*
 * Plain data for the credits UI: per-entry strings and text color, plus panel-wide colors and the
 * entry array that CreditsSelection iterates.
 */
using UnityEngine;

namespace TORRORIX.UI {

public class CreditsUIData {
	public string authority;
	public string licenceType;
	public Color textColor;
}

public class CreditsUIPanelData {
	public Color regularTextColor;
	public Color exitButtonColor;
	public Color backgroundColor;
	public CreditsUIData[] panels;
}

}
