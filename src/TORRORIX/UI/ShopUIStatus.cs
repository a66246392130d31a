/*
 * Holds locked and selected flags together with a settable ID string.
 */
namespace TORRORIX.UI {
	public class ShopUIStatus : IIdentificated {
		public bool locked;
		public bool selected;

		public string ID{ get; set; }
	}
}
