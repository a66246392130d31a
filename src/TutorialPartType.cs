/// <summary>
/// Which part of a tutorial step a TutorialContainer anchors.
/// </summary>
public enum TutorialPartType
{
	Text,
	Background,
	Icon,
}
