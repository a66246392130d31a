/// <summary>
/// Pairs a text string with a UnityAction callback in public fields.
/// </summary>
public class EventButtonDetails {
    public string text;
    public UnityEngine.Events.UnityAction action;
}
