/*
 * The stages an in-app manager reports: initializing, initialized, or failed.
 */
namespace TORRORIX.InApp
{
    public enum ManagerState
    {
        Initializing,
        Initialized,
        Failed,
    }
}
