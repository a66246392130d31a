/*
 * Hides its own GameObject when any button in closeButton is clicked; Open and Close just toggle
 * that active state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Overlay : MonoBehaviour
{
    public Button[] closeButton;

    void Start()
    {
        for (int i = 0; i < this.closeButton.Length; i++)
        {
            this.closeButton[i].onClick.AddListener(Close);
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

}
