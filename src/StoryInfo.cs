/*
 * Display data for one story entry: id, main icon texture, two description texts and a background
 * color.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StoryInfo {

	public string ID;
	public RenderTexture iconMain;
	public string descriptionTop;
	public string descriptionBottom;

	public Color backgroundColor;

}
