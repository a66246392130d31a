/// <summary>
/// The kinds of weapon: javelin, knife and axe, in that order.
/// </summary>
public enum WeaponType
{
	Javelin,
	Knife,
	Axe,
}
