/*
 * Gates Appodeal interstitial ads behind an on/off switch and a cooldown. ShowInterstitial
 * broadcasts AD_CANT_BE_SHOWN when ads are off, a cooldown is active or no interstitial is loaded.
 * Otherwise it starts the cooldown and shows the ad after a delay measured in unscaled time. The
 * Restrict coroutine, started in Initialize, checks once a second and clears the cooldown once
 * adRestrict seconds have passed since lastShown.
 */
using System;
using System.Collections;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using AppodealAds.Unity;
using UnityEngine;

public class AdsManager : Singleton<AdsManager>, IInterstitialAdListener {

	bool restricted;
	DateTime lastShown;
	public bool advertisementOn = true;
	public float adRestrict = 5;

	string appKey = "YOUR_APPODEAL_APP_KEY";

	public override void Reset() {
	}

	protected override void Initialize () {
		Appodeal.initialize(appKey, Appodeal.INTERSTITIAL);
		Appodeal.setInterstitialCallbacks(this);

		StartCoroutine(Restrict());
	}

	IEnumerator CR_ShowInterstitial(float delay) {
		float waitingTime = 0;
		while (waitingTime < delay) {
			// Unscaled time lets the delay elapse even while Time.timeScale is zero.
			waitingTime += Time.unscaledDeltaTime;
			yield return null;
		}

		Debug.Log(String.Format("Interstitial requested"));
		Appodeal.show(Appodeal.INTERSTITIAL, "interstitial_button_click");
		restricted = true;
		// Setting lastShown again here makes the cooldown count from the actual show rather than
		// from the request.
		lastShown = DateTime.Now;
	}

	IEnumerator Restrict() {
		WaitForSeconds wfs = new WaitForSeconds(1);
		while (true) {
			// When ads are off the coroutine ends, and nothing in this class starts it again.
			if (!advertisementOn)
				yield break;
			
			// Because the check runs once a second, the cooldown lasts a little longer than
			// adRestrict. With adRestrict 5, a show at t = 0 is cleared on the first tick after t
			// = 5.
			if (restricted && ((DateTime.Now - lastShown) > TimeSpan.FromSeconds(adRestrict))) {
				restricted = false;
			}

			yield return wfs;
		}
	}

	public void RemoveAds() {
		advertisementOn = false;
		// Stores the removal in PlayerPrefs so it lasts beyond this session. Save writes it out
		// immediately.
		PlayerPrefs.SetInt("Remove Advertisement", 1);
		PlayerPrefs.Save();

		Messenger.Broadcast ("AD_REMOVED");
	}

	public void ShowInterstitial(float delay) {
		if (!advertisementOn || restricted || !Appodeal.isLoaded(Appodeal.INTERSTITIAL))
		{
			Messenger.Broadcast ("AD_CANT_BE_SHOWN");
			return;
		}

		// Restricted from the request on, so a second request during the delay is refused.
		restricted = true;
		lastShown = DateTime.Now;
		StartCoroutine (CR_ShowInterstitial (delay));
	}

	public void UpdateData (bool advertisementOn) {
		this.advertisementOn = advertisementOn;
	}

	public void onInterstitialLoaded() { }
	public void onInterstitialFailedToLoad() { }
	public void onInterstitialShown() { }
	public void onInterstitialClosed() {
		Messenger.Broadcast ("AD_WAS_CLOSED");
	}
	public void onInterstitialClicked() { }
}
