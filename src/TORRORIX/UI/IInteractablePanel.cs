using UnityEngine.UI;

namespace TORRORIX.UI
{
    /// <summary>
    /// A list item built once from its data T and its click event, then updated from a status U.
    /// </summary>
    public interface IInteractablePanel<T, U>
    {
        void Initialize(T data, Button.ButtonClickedEvent buttonEvent);
        void UpdatePanel(U status);
    }
}
