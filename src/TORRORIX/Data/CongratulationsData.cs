/*
 * Plain holder pairing a message text with an image sprite.
 */
using UnityEngine;

namespace TORRORIX.Data
{
	public class CongratulationsData
	{
		public string message;
		public Sprite image;
	}
}
