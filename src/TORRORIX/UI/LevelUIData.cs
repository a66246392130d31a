/*
 * Per-level display data; LevelPanel switches between the two description colors by lock state.
 */
using UnityEngine;

namespace TORRORIX.UI
{
    public class LevelUIData : IIdentificated
    {
        public Sprite lockIcon;
        public Color lockColor;
        public string description;
        public Color descriptionLockedColor;
        public Color descriptionUnlockedColor;

        public string ID { get; set; }
    }
}
