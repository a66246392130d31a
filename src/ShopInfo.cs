/*
 * Asset bundling shared shop sprites, the item and bonus lists, and tint colors. The Space
 * attributes only add gaps between field groups in the inspector, and every color starts as white
 * until it is set in the asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Shop/Info", fileName = "Shop Info")]
public class ShopInfo : ScriptableObject
{
	[Space(10)]
	public Sprite lockIconLevel;

	[Space(10)]
	public Sprite addIconInApp;
	public Sprite costBackgroundIconInApp;

	[Space(10)]
	public Sprite checkedIcon;
	public Sprite lockIcon;
	public Sprite costIcon;
	public Sprite damageIcon;

	public ItemInfo[] items;
	public ItemInfo[] bonuses;

	public Color costColorInApp = Color.white;
	public Color descriptionColorInApp = Color.white;
	public Color checkedColor = Color.white;
	public Color lockColor = Color.white;
	public Color costColor = Color.white;
	public Color descriptionColor = Color.white;
	public Color damageColor = Color.white;
}
