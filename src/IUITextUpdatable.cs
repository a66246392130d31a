/// <summary>
/// Something whose shown text is replaced by UpdateText's new string.
/// </summary>
public interface IUITextUpdatable
{
    void UpdateText(string newText);
}
