/*
 * Pairs one SelectableInfo with the click event given to its item's button.
 */
using UnityEngine.UI;
public class SelectableDetails
{
    public SelectableInfo info;
    public Button.ButtonClickedEvent action;
}
