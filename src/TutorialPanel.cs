/*
 * Shows a tutorial's steps in order, opening each when the previous closes, and broadcasts
 * messages on entry and completion.
 */
using UnityEngine;
public class TutorialPanel : MonoBehaviour 
{
	public TutorialInstruction instruction;
	int currentInstruction;
	TutorialData data;

	public void Activate(TutorialData data)
	{
		currentInstruction = 0;
		this.data = data;
		Open ();

		Messenger.Broadcast ("TUTORIAL_ENTERED");
	}

	void Open()
	{
		if (data != null && data.values.Length > 0) {
			instruction.Open (data.values [currentInstruction]);
		}
	}

	void Start () {
		instruction.Closed += OnInstructionClosed;
	}
	void OnDestroy()
	{
		instruction.Closed -= OnInstructionClosed;
	}
	void OnInstructionClosed()
	{
		// With three steps, closing steps 0 and 1 opens the next; closing step 2 broadcasts
		// completion.
		++currentInstruction;
		if (currentInstruction < data.values.Length) {
			
			Open ();
		} else {
			Messenger.Broadcast ("TUTORIAL_COMPLETED");
		}

	}
	
}
