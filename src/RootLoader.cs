/*
 * Boot object kept across scene loads and reachable through the static instance, holding the
 * shared flags and audio clips other scripts read. Start prepares 40 TimerManager timers,
 * registers the clips with SoundManager, and sets up HOTween, analytics, ads and Play Games
 * callbacks. It then plays a splash sound after 2 s and loads the game scene after 4.5 s. Play
 * Games sign-in success raises E_EventLoggedPlayServices, and the ad callbacks here set or clear
 * showingAds, which GameUIManager checks before changing screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class RootLoader : MonoBehaviour, IRevMobListener{
	
	public static RootLoader instance = null;
	
	/// <summary>
	/// True while an ad is expected or on screen; GameUIManager ignores most screen changes while
	/// it is set.
	/// </summary>
	public bool showingAds {get; set;}
	public bool showingLeaderBoards {get; set;}
	public bool gamecenterLogged {get; set;}
	/// <summary>
	/// Lets GameUIManager initialize Play Games only once, since this object outlives scene loads.
	/// </summary>
	public bool playServicesInitiated {get; set;}
	
	public delegate void EventLoggedPlayServices();
    public event EventLoggedPlayServices E_EventLoggedPlayServices;
	
	public AudioClip soundBackgroundTheme;
	public AudioClip soundRicochet;
	public AudioClip soundPooSplash;
	public AudioClip soundToiletFlash;
	public AudioClip soundPoonToilet;
	public AudioClip soundEndGame;
	public AudioClip soundFartType1;
	public AudioClip soundFartType2;
	public AudioClip soundFartType3;
	
	void Awake () {
		// Keeps this object, its fields and its event subscriptions alive through LoadLevel.
		DontDestroyOnLoad(this);
		instance = this;
		
		showingAds = false;
		showingLeaderBoards = false;
		gamecenterLogged = false;
		playServicesInitiated = false;
		
		Application.targetFrameRate = 60;
	}
	
	void Start () {
		for (int i = 0; i < 40; i++){
			TimerManager.AddTimer();
		}
		SoundManager.instance.LoadSound(soundBackgroundTheme, 1f, true);
		SoundManager.instance.LoadSound(soundRicochet, 0.7f, false);
		SoundManager.instance.LoadSound(soundPooSplash, 1f, false);
		SoundManager.instance.LoadSound(soundToiletFlash, 1f, false);
		SoundManager.instance.LoadSound(soundPoonToilet, 1f, false);
		SoundManager.instance.LoadSound(soundEndGame, 1f, false);
		SoundManager.instance.LoadSound(soundFartType1, 1f, false);
		SoundManager.instance.LoadSound(soundFartType2, 1f, false);
		SoundManager.instance.LoadSound(soundFartType3, 1f, false);
		Holoville.HOTween.HOTween.Init(true, false, true);
		
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
		ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);
		ChartBoostAndroid.onStart();
		
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
		
		GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		
		GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		
		// Invoke finds these methods by name, so renaming them stops the calls without a compile
		// error.
		Invoke("LoadMainMenu", 4.5f);
		Invoke("PlaySoundSplashDelayed", 2f);
	}
	
	void OnDisable() {
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
		
		SoundManager.instance.StopAllMusicAndDestroy();
	}
	
	void Update () {
		// Escape is also the Android back key, so back quits the app from any scene.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}
	
	void LoadMainMenu(){
		// Requests an interstitial to be cached before the game scene loads.
		ChartBoostAndroid.cacheInterstitial(null);
		Application.LoadLevel("GameSceneDroid");
	}
	
	void PlaySoundSplashDelayed () {
		SoundManager.instance.PlaySound(instance.soundToiletFlash);
	}
	
	#region - Play Services -
	
	/// <summary>
	/// Records the sign-in and notifies listeners, such as GameUIManager's leaderboard handler.
	/// </summary>
	void authenticationSucceededEvent(string param){
		gamecenterLogged = true;
		if(E_EventLoggedPlayServices != null){
			E_EventLoggedPlayServices();
		}
		Debug.Log("authenticationSucceededEvent: " + param);
	}
	
	void authenticationFailedEvent( string error ){
		gamecenterLogged = false;
		Debug.Log( "authenticationFailedEvent: " + error );
	}
	
	void licenseCheckFailedEvent(){
	}
	
	void submitScoreFailedEvent( string leaderboardId, string error ){
		Debug.Log( "submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	
	void submitScoreSucceededEvent( string leaderboardId, Dictionary<string,object> scoreReport ){
		Debug.Log( "submitScoreSucceededEvent" );
	}
	
	void loadScoresFailedEvent( string leaderboardId, string error ){
	}
	
	
	void loadScoresSucceededEvent( System.Collections.Generic.List<GPGScore> scores ){
	}
	#endregion
	
	#region - RevMob -
	/// <summary>
	/// RevMob callbacks: receiving or displaying an ad sets showingAds, failures, closing and
	/// install results clear it, and a click leaves it unchanged.
	/// </summary>
	public void AdDidReceive (string revMobAdType) {
		showingAds = true;
	}

    public void AdDidFail (string revMobAdType) {
		showingAds = false;
	}

    public void AdDisplayed (string revMobAdType) {
		showingAds = true;
	}

    public void UserClickedInTheAd (string revMobAdType) {
		
	}

    public void UserClosedTheAd (string revMobAdType) {
		showingAds = false;
	}

    public void InstallDidReceive (string message) {
		
		showingAds = false;
	}

    public void InstallDidFail (string message) {
		
		showingAds = false;
	}

	#endregion
}
