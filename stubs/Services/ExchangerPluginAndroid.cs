// Stand-in for the offer-wall ad network's plug-in: shows nothing, logs what it would show.
using UnityEngine;

public static class ExchangerPluginAndroid {
	public static void Start(string appCode, int orientation, bool testMode) {
		Debug.Log("Ads (offer wall): started, app " + appCode + ", orientation " + orientation + ", test mode " + testMode);
	}

	public static void ShowFullScreen(bool first, bool second) {
		Debug.Log("Ads (offer wall): would show the offer wall full screen (" + first + ", " + second + ")");
	}
}
