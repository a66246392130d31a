/*
 * Shows one tutorial step built from a TutorialObject: an optional background image, icon and
 * text, each placed either at a stored position or over a scene transform. When its close button
 * is pressed it hides itself and raises Closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class TutorialInstruction : MonoBehaviour
{
	public Action Closed;
	public Image background;

	public Animator backgroundAnimator;

	public Image icon;
	public Animator iconAnimator;

	public Text text;
	public Button closeButton;

	public void Open(TutorialObject data)
	{
		// All three parts start hidden, so any part the data leaves out stays off.
		background.gameObject.SetActive(false);
		icon.gameObject.SetActive(false);
		text.gameObject.SetActive(false);

		if (data.instruction.backround.mainIcon != null)
		{
			background.sprite = data.instruction.backround.mainIcon;

			// With no scene anchor, the stored local position is used and the rotation is reset;
			// otherwise the anchor's world position is turned into a screen point through the main
			// camera and the anchor's rotation is copied.
			if (data.place.background == null)
			{
				background.rectTransform.localPosition = data.instruction.backround.position;
				background.rectTransform.rotation = Quaternion.identity;
			}
			else
			{
				background.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, data.place.background.position);
				background.rectTransform.rotation = data.place.background.rotation;
			}

			background.rectTransform.sizeDelta = data.instruction.backround.scale;

			if (data.instruction.backround.animator != null)
			{
				// Replaced only when the data supplies a controller; otherwise the previous
				// controller stays.
				backgroundAnimator.runtimeAnimatorController = data.instruction.backround.animator;
			}

			background.gameObject.SetActive(true);
		}

		if (data.instruction.icon.mainIcon != null)
		{
			icon.sprite = data.instruction.icon.mainIcon;

			if (data.place.icon == null)
			{
				icon.rectTransform.localPosition = data.instruction.icon.position;
				icon.rectTransform.rotation = Quaternion.identity;
			}
			else
			{
				icon.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, data.place.icon.position);
				icon.rectTransform.rotation = data.place.icon.rotation;
			}

			icon.rectTransform.sizeDelta = data.instruction.icon.scale;

			if (data.instruction.icon.animator != null)
			{
				iconAnimator.runtimeAnimatorController = data.instruction.icon.animator;
			}

			icon.gameObject.SetActive(true);
		}

		if (!string.IsNullOrEmpty(data.instruction.instructionText))
		{
			text.text = data.instruction.instructionText;

			// With no anchor, the text keeps the position it last had.
			if (data.place.text != null)
			{
				text.rectTransform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, data.place.text.position);
			}

			text.gameObject.SetActive(true);
		}

		// Clearing first stops repeated Open calls from adding Close more than once.
		closeButton.onClick.RemoveAllListeners();
		closeButton.onClick.AddListener(Close);

		gameObject.SetActive(true);
	}

	private void Close()
	{
		gameObject.SetActive(false);
		if(Closed != null)
		{
			Closed();
		}
	}
}
