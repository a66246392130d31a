/*
 * Lock state for the story whose StoryUIData shares this ID.
 */
namespace TORRORIX.UI
{
    public class StoryUIStatus : IIdentificated
    {
        public string ID { get; set; }
        public bool locked;
    }
}
