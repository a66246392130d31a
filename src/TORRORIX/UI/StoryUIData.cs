/*
 * Content and colors for one StoryPanel; its ID matches a StoryUIStatus, whose locked flag picks
 * the text color.
 */
using UnityEngine;

namespace TORRORIX.UI
{
    public class StoryUIData : IIdentificated
    {
        public RenderTexture mainIcon;
        public string descriptionTop;
        public string descriptionBottom;
        public Color descriptionLockedColor;
        public Color descriptionUnlockedColor;
        public Color backGroundColor;
        public Sprite lockIcon;

        public string ID { get; set; }
    }
}
