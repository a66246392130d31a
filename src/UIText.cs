/*
 * Sets a Text component's string through the IUITextUpdatable interface.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIText : MonoBehaviour, IUITextUpdatable 
{
    public Text text;

    public void UpdateText(string newText)
    {
        text.text = newText;
    }
}
