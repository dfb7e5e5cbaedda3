/*
 * Drives the game's screens through a GameStates field: menu, instructions, play, pause and game
 * over. It reacts to score, ground-hit and game-over events from the ItemLauncher on the same
 * GameObject. Most transitions do nothing while RootLoader.instance.showingAds is set; More sets
 * that flag before requesting an interstitial, and the ad callbacks clear it. Delayed actions run
 * through TimerManager, which this Update advances.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class GameUIManager : MonoBehaviour {
	
	public GameObject mainMenuScreen;
	public GameObject instructionsScreen;
	public GameObject pauseScreen;
	public GameObject gameoverScreen;
	
	public tk2dTextMesh scoreText;
	public tk2dTextMesh scoreGameOverText;
	
	public GameObject leaderBoardButtonIcon;
	
	/// <summary>
	/// One object per life, shown by UpdateLoseALife as lives run out; the list needs at least as
	/// many entries as ItemLauncher's starting lives, since the index reaches that count minus one.
	/// </summary>
	public List<GameObject> listScreenPooObjects = new List<GameObject>();
	
	/// <summary>
	/// Starts at -1 so the UpdateScore call in PlayAgain raises it to 0 and displays 0.
	/// </summary>
	private int _score = -1;
	private enum GameStates {
		Menu = 0,
		Instructions = 1,
		Playing = 2,
		Pause = 3,
		GameOver = 4
	};
	private GameStates _gameStates = GameStates.Menu;
	
	private bool isFirstPlay = true;
	
	private ItemLauncher _itemLauncher;
	
	private bool gamePaused = false;
	
	private int counterForAds = 0;
	
	
	public bool IsOdd(int aValue){
		return !(aValue % 2 == 0);	
	}
	
	/// <summary>
	/// Subscribes in Awake, so RootLoader.instance must already be set or this throws.
	/// </summary>
	void Awake () {
		RootLoader.instance.E_EventLoggedPlayServices += ShowLeaderBoardsButton;
		ChartBoostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		ChartBoostAndroidManager.didShowInterstitialEvent += didShowInterstitialEvent;
		ChartBoostAndroidManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
	}
	
	void Start () {
		SoundManager.instance.PlayMusic(RootLoader.instance.soundBackgroundTheme, 1f);
		ShowMainMenu();
		
		for (int i = 0; i < listScreenPooObjects.Count; i++){
			listScreenPooObjects[i].gameObject.SetActive(false);	
		}
		
		// Bobs the icon endlessly: 10 units up relative to its position over 0.6 s, then back
		// (yoyo).
		HOTween.To(leaderBoardButtonIcon.transform, .6f, new TweenParms().Prop("position", new Vector3(0f, 10f, 0f), true).Ease(EaseType.EaseInOutQuad).Loops (-1, LoopType.Yoyo));
		
		// GetComponent returns null if no ItemLauncher sits on this GameObject, and the next line
		// would then throw.
		_itemLauncher = GetComponent<ItemLauncher>();
		_itemLauncher.E_EventScored += UpdateScore;
		_itemLauncher.E_EventTouchGround += UpdateLoseALife;
		_itemLauncher.E_EventGameOver += GameOver;
	}
	
	void OnDisable() {
		_itemLauncher.E_EventScored -= UpdateScore;
		_itemLauncher.E_EventTouchGround -= UpdateLoseALife;
		_itemLauncher.E_EventGameOver -= GameOver;
		_itemLauncher = null;
		
		RootLoader.instance.E_EventLoggedPlayServices -= ShowLeaderBoardsButton;
		
		ChartBoostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;
		ChartBoostAndroidManager.didShowInterstitialEvent -= didShowInterstitialEvent;
		ChartBoostAndroidManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
	}
	
	void Update() {
		// Advances TimerManager timers each frame, including those ItemLauncher starts.
		TimerManager.UpdateTimers();
	}
	
	void didShowInterstitialEvent(string param){
		RootLoader.instance.showingAds = true;
	}
	/// <summary>
	/// When an ad closes or fails while still on the instructions screen, a fresh 4 s countdown to
	/// StartPlaying starts; other states need nothing.
	/// </summary>
	void didFinishInterstitialEvent(string param){
		RootLoader.instance.showingAds = false;
		
		switch(_gameStates){
				case GameStates.Instructions:
					TimerManager.StartTimer(4f, StartPlaying);
				break;
		}
	}
	
	void didFailToLoadInterstitialEvent(string param){
		RootLoader.instance.showingAds = false;
		
		switch(_gameStates){
				case GameStates.Instructions:
					TimerManager.StartTimer(4f, StartPlaying);
				break;
		}
	}
	
	private void ShowMainMenu(){
		SoundManager.instance.ChangeVolume(1f, 2f, RootLoader.instance.soundBackgroundTheme);
		_gameStates = GameStates.Menu;
		instructionsScreen.SetActive(false);
		pauseScreen.SetActive(false);
		gameoverScreen.SetActive(false);
		mainMenuScreen.SetActive(true);	
	}
	
	/// <summary>
	/// The first start shows instructions and begins play after 5 s unless PlayFromInstructions
	/// cuts it short; later starts begin at once.
	/// </summary>
	private void StartGame(){
		if(!RootLoader.instance.showingAds){
			mainMenuScreen.SetActive(false);
			if(isFirstPlay){
				instructionsScreen.SetActive(true);
				isFirstPlay = false;
				_gameStates = GameStates.Instructions;
				TimerManager.StartTimer(5f, StartPlaying);
			}else{
				StartPlaying();
			}	
		}
	}
	
	/// <summary>
	/// Marks an ad as showing only when the network is reachable, so without a connection no ad
	/// callback is awaited and the screens stay usable.
	/// </summary>
	private void More(){
			if(Application.internetReachability == NetworkReachability.NotReachable){
				RootLoader.instance.showingAds = false;
			}else{
				RootLoader.instance.showingAds = true;
			}
			ChartBoostAndroid.showInterstitial(null);
	}
	
	/// <summary>
	/// Opens the all-time leaderboard when signed in. Otherwise it initializes Play Games once per
	/// run and authenticates. A successful sign-in raises E_EventLoggedPlayServices, which calls
	/// this method again and now opens the leaderboard.
	/// </summary>
	private void ShowLeaderBoardsButton(){
		if(PlayGameServices.isSignedIn()){
			PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime);
		}else{
			if(!RootLoader.instance.playServicesInitiated){
				PlayGameServices.init("YOUR_PLAY_GAMES_APP_ID", false, true, true);
				PlayGameServices.authenticate();
				RootLoader.instance.playServicesInitiated = true;
			}else{
				PlayGameServices.authenticate();
			}
		}
	}
	
	private void PlayFromInstructions(){
		if(!RootLoader.instance.showingAds){
			// Stopping the pending 5 s timer keeps StartPlaying from running twice; the tween's
			// completion calls it instead.
			TimerManager.StopTimer(StartPlaying);
			HOTween.To(instructionsScreen.transform, .4f, new TweenParms().Prop("position", new Vector3(-(Screen.width + 200), 0f, 0f),true).Ease(EaseType.EaseInBack).OnStepComplete(StartPlaying));
		}
	}
	
	void StartPlaying(){
		PlayAgain();
		SoundManager.instance.ChangeVolume(0.2f, 2f, RootLoader.instance.soundBackgroundTheme);
		_gameStates = GameStates.Playing;
		instructionsScreen.SetActive(false);
		instructionsScreen.transform.position = Vector3.zero;
	}
	
	private void PlayAgain(){
		if(!RootLoader.instance.showingAds){
			for (int i = 0; i < listScreenPooObjects.Count; i++){
				listScreenPooObjects[i].gameObject.SetActive(false);	
			}
			
			_score = -1;
			UpdateScore();
			
			gamePaused = false;
			Time.timeScale = 1f;
			
			// ResetLauncher stops every timer, so it must come before RestartLauncher schedules
			// the next launch.
			_itemLauncher.ResetLauncher();
			_itemLauncher.RestartLauncher();
			
			pauseScreen.SetActive(false);
			gameoverScreen.SetActive(false);
			
			_gameStates = GameStates.Playing;
		}
	}
	
	private void ExitToMenu(){
		if(!RootLoader.instance.showingAds){
			ShowMainMenu();
			
			gamePaused = false;
			Time.timeScale = 1f;
			
			for (int i = 0; i < listScreenPooObjects.Count; i++){
				listScreenPooObjects[i].gameObject.SetActive(false);	
			}
			
			_itemLauncher.ResetLauncher();
			
			counterForAds = 0;
			More();
		}
	}
	
	void GameOver(){
		_gameStates = GameStates.GameOver;
		More();
		scoreGameOverText.text = _score.ToString();
		scoreGameOverText.Commit();
		
		gameoverScreen.SetActive(true);
		
		SoundManager.instance.PlaySound(RootLoader.instance.soundEndGame);
		
		if(PlayGameServices.isSignedIn()){
			PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",_score);
		}
	}
	
	void PauseGame(){
		if(!gamePaused){
			_gameStates = GameStates.Pause;
			More();
			gamePaused = true;
			// Time scale 0 freezes physics; launcher timers and player input are paused separately
			// through PauseAllItems.
			Time.timeScale = 0f;
			_itemLauncher.PauseAllItems(true);
			pauseScreen.SetActive(true);
		}
	}
	
	void UnPauseGame(){
		// Clears the ad flag that PauseGame's More call may have set.
		RootLoader.instance.showingAds = false;
		pauseScreen.SetActive(false);
		gamePaused = false;
		Time.timeScale = 1f;
		_itemLauncher.PauseAllItems(false);
	}
	
	void UpdateScore(){
		_score += 1;
		scoreText.text = _score.ToString();
		scoreText.Commit();
	}
	
	void UpdateLoseALife(int lifeNumber) {
		// Example with 8 lives: the first ground hit sends 0, the eighth sends 7.
		listScreenPooObjects[lifeNumber].gameObject.SetActive(true);
	}
}
