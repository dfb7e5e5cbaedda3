// Stand-in for the Play Game Services plug-in, with no network: sign-in always succeeds, the
// leaderboard is written to the console and a submitted score is reported back.
using System;
using System.Collections.Generic;

public enum GPGLeaderboardTimeScope { AllTime }

public class GPGScore {
}

public static class PlayGameServices {
	public static bool signedIn;

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) {
	}

	public static void authenticate() {
		signedIn = true;
		GPGManager.authenticationSucceededEvent?.Invoke("player");
	}

	public static bool isSignedIn() => signedIn;

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) {
		Console.WriteLine("leaderboard " + leaderboardId);
	}

	/// <summary>
	/// Always reports success, at once and within this call, where the plug-in waits on the server.
	/// </summary>
	public static void submitScore(string leaderboardId, long score) {
		GPGManager.submitScoreSucceededEvent?.Invoke(leaderboardId, new Dictionary<string, object> { ["score"] = score });
	}
}

public static class GPGManager {
	public static Action<string> authenticationSucceededEvent;
	public static Action<string> authenticationFailedEvent;
	public static Action licenseCheckFailedEvent;
	public static Action<string, string> submitScoreFailedEvent;
	public static Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static Action<string, string> loadScoresFailedEvent;
	public static Action<List<GPGScore>> loadScoresSucceededEvent;
}
