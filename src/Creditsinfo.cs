/*
 * Serializable pair of credit strings, edited in text areas of two and four lines.
 */
using UnityEngine;

[System.Serializable]
public class Creditsinfo {

	[TextArea(2, 2)]
	public string authority;
	[TextArea(4, 4)]
	public string licenseType;
}
