using UnityEngine;

namespace TORRORIX.UI
{
    /// <summary>
    /// A list item found by its ID; Self is the component that carries it.
    /// </summary>
    public interface IIdentificatorComponent
    {
        string ID { get; }
        Component Self { get; }
    }
}
