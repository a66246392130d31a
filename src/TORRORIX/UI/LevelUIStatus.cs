/*
 * Lock state for one level, matched to its LevelPanel by ID.
 */
namespace TORRORIX.UI
{
    public class LevelUIStatus: IIdentificated
    {
        public bool locked;

        public string ID { get; set; }

    }
}
