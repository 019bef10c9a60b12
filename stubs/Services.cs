// Stand-ins for the ad networks (allAds: shows no ad, logs the placement asked) and for the billing
// service (GameDataExample: answers unpaid; only a test's own call may set the purchase).
using UnityEngine;

public class allAds : MonoBehaviour {
	public const string MORE_APPS_URL = "https://play.google.com/store/search?q=com.lorletor&c=apps";

	public void showAllAds (string placement) {
		Debug.Log ("ad " + placement);
	}
}

public static class GameDataExample {
	public static bool IsBoostPurchased { get; internal set; }
}
