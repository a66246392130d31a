/*
 * Credits status holding only a settable string ID, as IIdentificated requires.
 */
namespace TORRORIX.UI {

	public class CreditsStatus: IIdentificated {

		public string ID { get; set; }
		
	}

}
