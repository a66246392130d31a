/*
 * Level identifier with a long description edited in a ten-line text area.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo {

	public string ID;

	[TextArea(10, 10)]
	public string description;
}
