/*
 * Carries the localized cost text InAppPanel.UpdatePanel shows, keyed by ID.
 */
namespace TORRORIX.UI
{
    public class InAppStatus : IIdentificated
    {
        public string localizedCost;

        public string ID { get; set; }

    }
}
