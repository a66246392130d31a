/// <summary>
/// The kinds of objective a mission can count: hits and kills.
/// </summary>
public enum ObjectiveType
{
	Hit,
	Kill,
}
