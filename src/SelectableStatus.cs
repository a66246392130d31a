/// <summary>
/// Serializable set of boolean flags kept per entry ID.
/// </summary>
[System.Serializable]
public class SelectableStatus
{
    public string ID;

    public bool description1;
    public bool description2;
    public bool locked;
    public bool chosen;
    public bool mainImage;
    public bool mainImageRawAlt;
    public bool button;

    /// <summary>
    /// Returns a new instance with every field copied, so changing the clone leaves the source
    /// untouched.
    /// </summary>
    public SelectableStatus Clone()
    {
        var clone = new SelectableStatus()
        {
            ID = ID,
            description1 = description1,
            description2 = description2,
            chosen = chosen,
            locked = locked,
            mainImage = mainImage,
            mainImageRawAlt = mainImageRawAlt,
            button = button,
        };

        return clone;
    }
}
