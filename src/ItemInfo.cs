/*
 * Asset holding one item's identifier, title, sprites, tint colors, damage, cost and prefab,
 * created through the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Item", fileName = "Item")]
public class ItemInfo : ScriptableObject
{
    public string ID;
    public string title;

    public Sprite icon;
    public Sprite background;
    public Color backgroundColor = Color.white;
    public Color lockColor = Color.white;

    public int damage;
    public int cost;

    public GameObject prefab;
}
