/*
 * Defines the serializable data behind a tutorial: a menu-creatable instruction asset with
 * background and icon image settings plus text, and scene transforms saying where each part goes.
 */
using UnityEngine;
using TORRORIX.Tutorial;
using System;
/// <summary>
/// Represents tutorial data view
/// </summary>
[CreateAssetMenu(fileName = "Tutorial Instruction", menuName = "ScriptableObject/Tutorial/Instruction")]
public class TutorialInstructionData : ScriptableObject 
{
	//! Object including background settings.
	public ImageProperties backround;

	//! Object including main icon settings.
	public ImageProperties icon;

	//! Text message.
	public string instructionText;
}
namespace TORRORIX.Tutorial 
{
	/// <summary>
	/// Sprite, position, scale and animator controller describing one tutorial image.
	/// </summary>
	[Serializable]
	public class ImageProperties
	{
		public Sprite mainIcon;
		public Vector3 position;
		public Vector2 scale;
		public RuntimeAnimatorController animator;
	}

}
[Serializable]
public class TutorialData
{
	/// <summary>
	/// Ordered steps that TutorialPanel shows one at a time, starting at index 0.
	/// </summary>
	public TutorialObject[] values;
}

[Serializable]
public class TutorialObject
{
	public TutorialInstructionData instruction;
	public TutorialPlace place;
}

[Serializable]
public class TutorialPlace
{
	public Transform background;
	public Transform icon;
	public Transform text;
}
