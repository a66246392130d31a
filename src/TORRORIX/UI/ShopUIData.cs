/*
 * Display data for one shop item, passed to ShopPanel.Initialize. Sprites pair with colors,
 * damageAmount and costAmount are shown as text unchanged, and a null lockIcon leaves the prefab's
 * lock sprite in place. ID links it to its status.
 */
using UnityEngine;

namespace TORRORIX.UI
{
    public class ShopUIData : IIdentificated
    {
        public string itemDescription;
        public Color itemDescriptionColor;
        public Sprite itemIcon;

        public Sprite itemIconBackground;
        public Color itemBackgroundColor;

        public Sprite lockIcon;
        public Color lockColor;

        public Sprite damageIcon;
        public Color damageColor;
        public string damageAmount;

        public Sprite checkedIcon;
        public Color checkedColor;

        public Sprite costIcon;
        public string costAmount;
        public Color costColor;

        public string ID { get; set; }
    }
}
