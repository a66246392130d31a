/*
 * Holds display data for an in-app purchase item: icon, description, and cost with their colors.
 */
using UnityEngine;
using TORRORIX.UI;

namespace TORRORIX.UI
{
	public class InAppData:IIdentificated
	{
		public Sprite itemIcon;
		public string itemDescription;
		public Color itemDescriptionColor;
		public Sprite itemDescriptionIcon;
		public string cost;
		public Sprite costIcon;
		public Color costColor;
		public string ID
		{
			get;
			set;
		}
	}
}
