// A plain stand-in for the game's ad network, which is not rebuilt: it keeps whether the banner shows
// and which ad was shown last, and says it with Debug.Log.
using UnityEngine;

public class AdManager {
	public static AdManager ads = new AdManager ();
	public bool banner;
	public string last;

	public void ShowBanner (bool show) {
		banner = show;
		Debug.Log ("ad: banner " + (show ? "on" : "off"));
	}

	public void ShowInterstitial () {
		last = "interstitial";
		Debug.Log ("ad: interstitial");
	}

	public void ShowVideoAds () {
		last = "video";
		Debug.Log ("ad: video");
	}
}
