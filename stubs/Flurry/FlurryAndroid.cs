// Stand-in for the Flurry analytics plug-in, with no network: starting a session is only logged.
using System;

public static class FlurryAndroid {
	public static void onStartSession(string apiKey, bool initializeInAppBilling, bool enableTestAds) {
		Console.WriteLine("analytics session started");
	}
}
