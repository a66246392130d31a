/*
 * Asset, created from the ScriptableObject/Bot menu, holding a bot's title, id, prefab, two
 * background colors and avatar.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObject/Bot", fileName = "Bot")]
public class Bot : ScriptableObject {

	public string title;
	public string id;
	public GameObject prefab;

	public Color backgroundCameraColor;
	public Color backgroundGameColor;

	public Sprite avatar;
}
