/*
 * Something that exposes a read-only string ID it is identified by.
 */
namespace TORRORIX.UI
{
    public interface IIdentificated
    {
        string ID { get; }
    }
}
