/// <summary>
/// Constraints of a mission; a mission may have both.
/// </summary>
[System.Flags]
public enum MissionType
{
	Timer = 1,
	LimitWeapons = 2,
}
