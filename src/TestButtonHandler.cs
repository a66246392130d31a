/*
 * Lets a key stand in for a UI button: pressing keyCode invokes buttonDownEvent and releasing it
 * invokes buttonUpEvent, both checked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestButtonHandler : MonoBehaviour
{
    public Button.ButtonClickedEvent buttonDownEvent;
    public Button.ButtonClickedEvent buttonUpEvent;
    public KeyCode keyCode = KeyCode.W;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(keyCode))
        {
            buttonDownEvent.Invoke();
        }
        if (Input.GetKeyUp(keyCode))
        {
            buttonUpEvent.Invoke();
        }
    }
}
