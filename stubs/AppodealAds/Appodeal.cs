// Stand-in for the Appodeal ad network's Unity plug-in: an ad network that shows nothing. An
// initialized ad type reads as loaded; show reports the interstitial shown, then closed.
namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IAppodealAdsClient { }
}

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : AppodealAds.Unity.Common.IAppodealAdsClient { }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;

        private static int initializedTypes;
        private static IInterstitialAdListener interstitialListener;

        internal static void Reset() { initializedTypes = 0; interstitialListener = null; }

        public static void initialize(string appKey, int adTypes) { initializedTypes |= adTypes; }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }
        public static bool isLoaded(int adTypes) { return adTypes != 0 && (initializedTypes & adTypes) == adTypes; }

        /// <summary>
        /// Both callbacks run before show returns, unlike the real plug-in, which raises shown when
        /// the ad appears and closed only once the user dismisses it.
        /// </summary>
        public static bool show(int adTypes, string placement)
        {
            if (!isLoaded(adTypes)) return false;
            interstitialListener?.onInterstitialShown();
            interstitialListener?.onInterstitialClosed();
            return true;
        }
    }
}
