/// <summary>
/// Which mode the game is in: play, pause or menu.
/// </summary>
public enum GameState
{
	Play,
	Pause,
	Menu,
}
