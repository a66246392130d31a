/// <summary>
/// The menu screens, in the order of GUIManager.menuScheme.screens.
/// </summary>
public enum MenuElement
{
	Main,
	Story,
	Levels,
	Shop,
	Credits,
}
