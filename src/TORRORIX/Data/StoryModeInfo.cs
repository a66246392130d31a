/*
 * Serializable pairing of one rival bot with its list of missions.
 */
using UnityEngine;

namespace TORRORIX.Data
{
	[System.Serializable]
	public class StoryModeInfo
	{
		public Bot rival;
		public Mission[] missions;
	}
}
