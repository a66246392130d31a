/*
 * Holds references to an icon image and a number text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORRORIX.UI
{
	public class StatsNumberPanel : MonoBehaviour
	{
		public Image icon;
		public Text numberStat;
	}
}
