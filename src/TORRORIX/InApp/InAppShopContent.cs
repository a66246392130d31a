/*
 * Asset naming the in-app shop items in four fixed fields, each an inline serializable record of
 * ID, title and icon.
 */
using UnityEngine;

namespace TORRORIX.InApp
{
	[System.Serializable]
	public class InAppItemInfo
	{
		public string ID;
		public string title;

		public Sprite icon;
	}

	[CreateAssetMenu(fileName = "In-App Shop Content", menuName = "ScriptableObject / InApp/Content")]
	public class InAppShopContent : ScriptableObject
	{
		public InAppItemInfo tusk5000;
		public InAppItemInfo tusk15000;
		public InAppItemInfo tusk30000;
		public InAppItemInfo removeAd;
	}
}
