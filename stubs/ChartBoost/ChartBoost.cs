// Stand-in for the Chartboost ads plug-in, with no network: an interstitial shows and closes at once.
using System;

public static class ChartBoostAndroid {
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInTestMode) {
	}

	public static void onStart() {
	}

	public static void cacheInterstitial(string location) {
	}

	public static void showInterstitial(string location) {
		Console.WriteLine("interstitial ad shown and closed");
		ChartBoostAndroidManager.didShowInterstitialEvent?.Invoke(location);
		ChartBoostAndroidManager.didFinishInterstitialEvent?.Invoke(location);
	}
}

public static class ChartBoostAndroidManager {
	public static Action<string> didShowInterstitialEvent;
	public static Action<string> didFinishInterstitialEvent;
	public static Action<string> didFailToLoadInterstitialEvent;
}
